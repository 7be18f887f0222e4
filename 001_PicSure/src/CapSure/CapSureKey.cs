/*
 * Builds and checks registration keys that pack a name hash, a system id of 1–1000, a photo number
 * below 1,000,000 and a tag of up to four characters into one number. EncodeCapSureKey packs the
 * fields by mixed-radix multiplication and widens the result from 22 to 28 digits with
 * VelsaViaEncryption in OneToOne mode. It then writes the number as 'P' plus 19 base-32 characters
 * in dash-separated groups. DecodeCapSureKey runs the same steps backwards and peels the fields
 * off in reverse order.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace CapSure
{
    static class CapSureKey
    {
        private const int numKeyDigits = 28;
        private const int numKeyDataDigits = 22;
        private const int capSureIdSpan = 1000;
        private const int nameHashSpan = 1000000;
        private const int photoIdSpan = 1000000;
        private static readonly decimal keySpaceSpan = 1;
        /// <summary>
        /// 10^6 × 1000 × 40^4 × 10^6 = 2.56e21, below 10^22, so every packed value fits the
        /// cipher's 22 input digits.
        /// </summary>
        private static readonly decimal keySpan = (decimal)nameHashSpan * capSureIdSpan * (decimal)Math.Pow(tagChars.Length + 1, 4) * photoIdSpan;
        private const string tagChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789#-&";
        private const string keyChars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        /// <summary>
        /// Raises keySpaceSpan to 10^28, one past the largest 28-digit cipher output, for rejecting
        /// oversized decoded keys.
        /// </summary>
        static CapSureKey()
        {
            for (int i = 0; i < numKeyDigits; i++) keySpaceSpan *= 10;
        }

        public static string EncodeCapSureKey(string name, int capSureId, string capSureTag, int photoSeqNum)
        {
            // Bad input is reported with a message box and a null return, not an exception.
            if (capSureId < 1 || capSureId > capSureIdSpan)
            {
                MessageBox.Show("CapSure Id must be 1-1000.");
                return null;
            }

            if (capSureTag.Length < 0 || capSureTag.Length > 4)
            {
                MessageBox.Show("CapSure tag must be 1-4 characters.");
                return null;
            }
            foreach (char digit in capSureTag)
            {
                if (tagChars.IndexOf(digit) == -1)
                {
                    MessageBox.Show("All tag characters must be one of following -\n   ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789#-&");
                    return null;
                }
            }
            if (photoSeqNum < 0 || photoSeqNum >= photoIdSpan)
            {
                MessageBox.Show("Photo Id must be between 0 and 999999.");
                return null;
            }

            // Worked example with hash 123, id 5, photo 42: 123×1000+4 = 123004, then ×10^6+42 =
            // 123004000042. Each tag slot then multiplies by 40 and adds 0 for no character or
            // index+1, so tag "A" adds 1 in the first slot and 0 in the other three.
            decimal keyValue = (decimal)hashName(name);
            keyValue = keyValue * capSureIdSpan + capSureId - 1;
            keyValue = keyValue * photoIdSpan + photoSeqNum;
            capSureTag = capSureTag.ToUpper();
            for (int i = 0; i < 4; i++)
            {
                int x = i < capSureTag.Length ? tagChars.IndexOf(capSureTag[i]) + 1 : 0;
                keyValue = keyValue * (tagChars.Length + 1) + x;
            }
            VelsaViaEncryption encryption = new VelsaViaEncryption(numKeyDataDigits, numKeyDigits, VelsaViaEncryption.CryptoType.OneToOne);
            string key = encryption.Encrypt(keyValue);
            // Dashes go in from the right so earlier positions don't shift, turning the 20
            // characters into five groups of four.
            return encodeRegistrationKey(decimal.Parse(key)).Insert(16, "-").Insert(12, "-").Insert(8, "-").Insert(4, "-");
        }

        public static bool DecodeCapSureKey(string keyText, string name,
        out bool nameOkay, out int systemId, out string capSureTag, out int photoSeqNum)
        {
            nameOkay = false;
            systemId = -1;
            capSureTag = "";
            photoSeqNum = 0;

            keyText = keyText.Replace("-", "");
            decimal key = decodeRegistrationKey(keyText);
            if (key == -1 || key >= keySpaceSpan)
                return false;

            VelsaViaEncryption encryption = new VelsaViaEncryption(numKeyDataDigits, numKeyDigits, VelsaViaEncryption.CryptoType.OneToOne);
            keyText = encryption.Decrypt(key);
            // Decrypt yields null for non-digit text or when its embedded check digits don't match
            // the recovered number.
            if (keyText == null)
                return false;

            key = decimal.Parse(keyText);
            if (key >= keySpan)
                return false;
            // Tag slots come off last-packed first, so the collected characters are reversed
            // afterwards; slots holding 0 add nothing, so "A" comes back as "A".
            for (int i = 0; i < 4; i++)
            {
                int x = extractKeyValue(ref key, tagChars.Length + 1);
                if (x > 0)
                    capSureTag += tagChars[x - 1];
            }
            capSureTag = new String((capSureTag.Reverse()).ToArray());
            if (capSureTag.Any(character => !tagChars.Contains(character)))
            {
                return false;
            }
            photoSeqNum = extractKeyValue(ref key, photoIdSpan);
            systemId = extractKeyValue(ref key, capSureIdSpan);
            // Encoding stored id-1, so one is added back; what remains of key is the name hash.
            systemId++;
            int keyHash = (int)key;
            // A wrong name still returns true, so callers must look at nameOkay.
            nameOkay = keyHash == hashName(name);
            return true;
        }

        /// <summary>
        /// Multiplies by 11 and XORs in each character's hash code with int wraparound, then folds
        /// the result into 0–999999, flipping negatives.
        /// </summary>
        private static int hashName(string text)
        {
            int hash = 0;
            foreach (char digit in text)
                hash = (hash * 11) ^ digit.GetHashCode();
            hash %= nameHashSpan;
            if (hash < 0)
                hash = hash == int.MinValue ? 0 : -hash;
            return hash;
        }

        /// <summary>
        /// Emits 19 base-32 digits, least significant first, with keyChars as the 32 symbols. 32^19
        /// ≈ 3.96e28 exceeds 10^28, so any 28-digit value fits.
        /// </summary>
        private static string encodeRegistrationKey(decimal key)
        {
            string registrationKey = "";
            for (int i = 0; i < 19; i++)
            {
                decimal quotient = Math.Truncate(key / 32);
                int remainder = (int)(key - quotient * 32);
                key = quotient;
                registrationKey += keyChars[remainder].ToString();
            }
            return "P" + registrationKey;
        }

        private static decimal decodeRegistrationKey(string RegistrationKey)
        {
            decimal key = 0;
            if (RegistrationKey.Length != 20)
                return -1;
            if (RegistrationKey[0] != 'P')
                return -1;
            // Goes from the last character down to index 1, so the most significant digit is
            // accumulated first and the leading 'P' is skipped.
            for (int i = 19; i > 0; --i)
            {
                int c = keyChars.IndexOf(RegistrationKey[i]);
                if (c < 0)
                    return -1;
                key = key * 32 + (byte)c;
            }
            return key;
        }

        private static int extractKeyValue(ref decimal key, int radix)
        {
            decimal quotient = Math.Truncate(key / radix);
            int remainder = (int)(key - quotient * radix);
            key = quotient;
            return remainder;
        }
    }
}
