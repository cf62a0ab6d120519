/*
 * Start-of-header and end-of-transmission bytes, 0x01 and 0x04, as in ASCII.
 */
namespace garbenia.device.sdk {
    public enum ControlCode : byte {
        SOH = 0x01,
        EOT = 0x04
    }
}
