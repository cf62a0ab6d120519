/*
 * Wraps a single status byte and exposes each StatusBits flag as a bool property. Each getter
 * tests one mask against the byte. Each setter sets or clears only that mask, so changing one
 * property leaves the other bits as they were. Bits reads or replaces the whole byte at once.
 */
namespace garbenia.device.sdk {
    public class PointStatus {
        private byte bits;

        public PointStatus() { }

        /// <summary>
        /// Only the low 8 bits of status are kept, so 0x1FF becomes 0xFF.
        /// </summary>
        public PointStatus(int status) {
            Bits = (byte)status;
        }

        /// <summary>
        /// Any byte value is accepted, including bit combinations that no property reads.
        /// </summary>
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
                // Any nonzero result after masking counts as set, whichever bit position the mask
                // uses.
                return (((bits & (byte)StatusBits.InternalValue) == 0 ? false : true));
            }
            set {
                // The result of | or & is an int after promotion, so it is cast back to byte.
                // Clearing ANDs with the complement of the mask, so every other bit survives.
                bits = (byte)(value ? (bits | (byte)StatusBits.InternalValue) : (bits & ~(byte)StatusBits.InternalValue));
            }
        }

        public bool Trouble {
            get {
                return ((bits & (byte)StatusBits.Trouble) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | (byte)StatusBits.Trouble) : (bits & ~(byte)StatusBits.Trouble));
            }
        }

        public bool Armed {
            get {
                return ((bits & (byte)StatusBits.Armed) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | (byte)StatusBits.Armed) : (bits & ~(byte)StatusBits.Armed));
            }
        }

        public bool Invert {
            get {
                return ((bits & (byte)StatusBits.Invert) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | (byte)StatusBits.Invert) : (bits & ~(byte)StatusBits.Invert));
            }
        }

        public bool OverrideEnabled {
            get {
                return ((bits & (byte)StatusBits.OverrideEnabled) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | (byte)StatusBits.OverrideEnabled) : (bits & ~(byte)StatusBits.OverrideEnabled));
            }
        }

        public bool OverrideValue {
            get {
                return ((bits & (byte)StatusBits.OverrideValue) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | (byte)StatusBits.OverrideValue) : (bits & ~(byte)StatusBits.OverrideValue));
            }
        }

        public bool Schedule {
            get {
                return ((bits & (byte)StatusBits.Schedule) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | (byte)StatusBits.Schedule) : (bits & ~(byte)StatusBits.Schedule));
            }
        }

        public bool FinalValue {
            get {
                return ((bits & (byte)StatusBits.FinalValue) == 0 ? false : true);
            }
            set {
                bits = (byte)(value ? (bits | (byte)StatusBits.FinalValue) : (bits & ~(byte)StatusBits.FinalValue));
            }
        }
    }
}
