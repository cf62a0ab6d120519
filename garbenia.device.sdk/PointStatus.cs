namespace garbenia.device.sdk {
    public class PointStatus {
        private byte bits;

        public PointStatus() { }

        public PointStatus(int status) {
            Bits = (byte)status;
        }

        public byte Bits {
            get {
                return bits; 
            }
            set { 
                bits = value; 
            }
        }

        public bool InternalValue {
            get {
                return (((bits & 0x01) == 0 ? false : true));
            }
            set {
                bits = (byte)(value ? (bits | 0x01) : (bits & ~0x01));
            }
        }

        public bool Trouble {
            get {
                return ((bits & 0x02) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | 0x02) : (bits & ~0x02));
            }
        }

        public bool Armed {
            get {
                return ((bits & 0x04) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | 0x04) : (bits & ~0x04));
            }
        }

        public bool Invert {
            get {
                return ((bits & 0x08) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | 0x08) : (bits & ~0x08));
            }
        }

        public bool OverrideEnabled {
            get {
                return ((bits & 0x10) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | 0x10) : (bits & ~0x10));
            }
        }

        public bool OverrideValue {
            get {
                return ((bits & 0x20) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | 0x20) : (bits & ~0x20));
            }
        }

        public bool Schedule {
            get {
                return ((bits & 0x40) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | 0x40) : (bits & ~0x40));
            }
        }

        public bool FinalValue {
            get {
                return ((bits & 0x80) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | 0x80) : (bits & ~0x80));
            }
        }
    }
}
