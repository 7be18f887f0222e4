using System;

namespace CapSure {
    /// <summary>
    /// This class provides extension methods for helping grasp CapSure ID information embedded in an encoded GUID
    /// </summary>
    static class PicSureExtensionMethods {
        /// <summary>
        /// Returns the CapSure ID of the encoded GUID.
        /// </summary>
        /// <returns>Returns the CapSure#</returns>
        public static long GetCapSureId(this Guid capsureGuid) {
            byte[] bytes = capsureGuid.ToByteArray();
            long capSureId = 0;
            // Byte 15 is taken as most significant, down to byte 10. The mask keeps the low 42
            // bits.
            for (int i = 0; i < 6; ++i) capSureId = (capSureId << 8) | bytes[15 - i];
            return capSureId & 0x3ffffffffffL;
        }
    }
}
