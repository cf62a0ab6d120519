/*
 * Builds a message that overrides the device LEDs. The LED state is kept as a 16-bit mask, changed
 * through the on/off methods and written after a fixed "01" prefix.
 */
namespace garbenia.device.sdk {
    public class OverrideLEDStatus : Message {
        private const string COMMAND = "EXTCMD";

        private int ledStatus;

        [System.Flags]
        public enum DeviceLED {
            NC = 0x1000,
            NO = 0x2000,
            IN3 = 0x4000,
            IN4 = 0x8000,
            CRO = 0x0002,
            DC2 = 0x0004,
            LED_BUZ = 0x0008,
            OC1 = 0x0800,
            OC2 = 0x0400,
            IN1 = 0x0200,
            IN2 = 0x0100,
            CRI = 0x0040,
            DC1 = 0x0020,
            PWI = 0x0010
        }

        public override string Command {
			get { return COMMAND; }
		}

        /// <summary>
        /// Sets all 16 bits, including 0x0001 and 0x0080, which no DeviceLED member names.
        /// </summary>
        public void AllLEDsOn() {
			ledStatus = 0xFFFF;
		}

        public void AllLEDsOff() {
            ledStatus = 0x0000;
        }

        public void LEDOn(DeviceLED led) {
            ledStatus |= (int)led;
        }

        /// <summary>
        /// Clears only the given bits; for example, a status of 0x3000 after LEDOff(NO) becomes
        /// 0x1000.
        /// </summary>
        public void LEDOff(DeviceLED led) {
            ledStatus &= ~(int)led;
        }

        protected override string FormatData() {
            // X4 gives four uppercase hex digits, so a status of 0x1010 is written as "011010".
            return "01" + ledStatus.ToString("X4");
        }

        protected override int ParseData(string unparsedString) {
            int start = 0;

            // The leading byte is read only to move past it, and its value is discarded.
            DataParser.ParseByte(unparsedString, ref start);
            ledStatus = DataParser.ParseUInt16(unparsedString, ref start, false);

            return start;
        }
    }
}
