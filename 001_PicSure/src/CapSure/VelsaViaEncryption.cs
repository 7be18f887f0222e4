/*
 * Maps a number of numDigitsIn decimal digits to a numDigitsOut-digit string, and Decrypt maps it
 * back. Encrypt offsets the number and takes a numDigitsRedun-digit key, hashed from the number in
 * OneToOne mode or random in OneToMany. It interleaves the key digits with masked data digits and
 * then mixes everything with ten rounds of chained subtraction. Decrypt undoes those steps and, in
 * OneToOne mode, returns null when the recomputed hash differs from the carried key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace CapSure
{
    public class VelsaViaEncryption
    {
		private readonly Random randomGen = new Random();
        private readonly MD5 hashGen = MD5.Create();

        public enum CryptoType
        {
            OneToOne, OneToMany
        }
        private CryptoType encryptionType;

        private const int numDigitsOutMax = 28;
        private const int numDigitsRedunMax = 9;

        /// <summary>
        /// numDigitsRedun is the length difference; CapSureKey's 22 in and 28 out leave 6 key
        /// digits.
        /// </summary>
        private readonly int numDigitsIn, numDigitsOut, numDigitsRedun;
        private Decimal expNumDigitsIn;
        private int expNumDigitsRedun;
        private Int64 premask;
        /// <summary>
        /// Indexed by [key digit position, key digit value, data digit position]; each entry is 1–9
        /// because generateCryptoMasks skips zero digits.
        /// </summary>
        private byte[, ,] masks;

        public VelsaViaEncryption(int inDigits, int outDigits, CryptoType type)
        {
            encryptionType = type;
            numDigitsIn = inDigits;
            numDigitsOut = outDigits;
            numDigitsRedun = outDigits - inDigits;
            initEncryption();
        }

        public string Encrypt(string number)
        {
            return Encrypt(Decimal.Parse(number));
        }

        public string Encrypt(decimal number)
        {
            // OneToOne gives the same output for the same input; OneToMany draws a key in [0,
            // 10^numDigitsRedun), so outputs vary.
            int key = encryptionType == CryptoType.OneToOne ? keyFromNumber(number) : randomGen.Next(expNumDigitsRedun);
            number = (number + premask) % expNumDigitsIn;
            byte[] redundant = new byte[numDigitsRedun];
            for (int i = 0; i < numDigitsRedun; i++)
            {
                int newKey = key / 10;
                redundant[i] = (byte)(key - newKey * 10);
                key = newKey;
            }
            int[] encryptedNumber = new int[numDigitsOut];
            int numIn = numDigitsIn, numOut = 0, digit;
            // Slot n takes the next key digit, least significant first, when insertRedundant(n) is
            // true. Otherwise it takes the next data digit from the low end plus the sum of its
            // masks, mod 10. With 22 in and 28 out, slots 1, 3, 5, 7, 9 and 11 carry the key and
            // the other 22 carry data.
            for (int n = 0; n < numDigitsOut; n++)
                if (insertRedundant(n))
                    encryptedNumber[n] = redundant[numOut++];
                else
                {
                    decimal newNumber = Math.Truncate(number / 10);
                    digit = (int)(number - newNumber * 10);
                    --numIn;
                    for (int r = 0; r < numDigitsRedun; ++r)
                        digit += masks[r, redundant[r], numIn];
                    encryptedNumber[n] = digit % 10;
                    number = newNumber;
                }
            //  Decapitate
            int heapSortParity = numDigitsOut & 1;
            // The walk starts at the middle slot and zig-zags outward, e.g. for 28 digits 14, 13,
            // 15, 12, 16, and so on. Each slot becomes itself minus the previous result mod 10, so
            // every digit affects all later ones. Each round ends by subtracting into the middle
            // slot again.
            int DECapitaCount = numDigitsOut / 2;
            int tempStore = encryptedNumber[DECapitaCount];
            for (int k = 0; k < 10; ++k)
            {
                for (int ndx = 1; ndx < numDigitsOut; ++ndx)
                {
                    int newCount = (ndx & 1) == heapSortParity ? DECapitaCount + ndx : DECapitaCount - ndx;
                    tempStore = encryptedNumber[newCount] - tempStore;
                    if (tempStore < 0) tempStore += 10;
                    encryptedNumber[newCount] = tempStore;
                    DECapitaCount = newCount;
                }
                int newCount1 = numDigitsOut / 2;
                tempStore = encryptedNumber[newCount1] - tempStore;
                if (tempStore < 0) tempStore += 10;
                encryptedNumber[newCount1] = tempStore;
                DECapitaCount = newCount1;
            }
            StringBuilder text = new StringBuilder("", numDigitsOut);
            for (int p = 0; p < numDigitsOut; ++p)
                text.Append((char)(0x30 | encryptedNumber[p]));
            return text.ToString();
        }

        public string Decrypt(decimal number)
        {
            // decimal.ToString drops leading zeros, and the string overload pads the missing high
            // digits back with '0'.
            return Decrypt(number.ToString());
        }

        public string Decrypt(string text)
        {
            //  Convert text into digits
            int[] digits = new int[numDigitsOut];
            for (int i = 0; i < numDigitsOut; ++i)
            {
                // Reads from the right, so digits[i] is the i-th character from the end; a single
                // non-digit makes the whole call return null.
                char ch = i < text.Length ? text[text.Length - i - 1] : '0';
                if (!char.IsDigit(ch))
                    return null;
                digits[i] = ch & 0xf;
            }
            int tempDigit;
            int r = numDigitsOut - 1;
            int maximas = r / 2;
            int currentMax = maximas;
            // Adds back in exactly reverse order what Encrypt subtracted. For 28 digits, Encrypt's
            // last step subtracted slot 0 from slot 14, which appears here as index 27 added into
            // index 13.
            for (int n = 0; n < 10; n++)
            {
                r = numDigitsOut - 1;
                tempDigit = digits[currentMax] + digits[r];
                if (tempDigit > 9)
                    tempDigit -= 10;
                digits[currentMax] = tempDigit;
                currentMax = r;
                for (int k = numDigitsOut - 1; k > 0; --k)
                {
                    r = currentMax <= maximas ? currentMax + k : currentMax - k;
                    tempDigit = digits[currentMax] + digits[r];
                    if (tempDigit > 9)
                        tempDigit -= 10;
                    digits[currentMax] = tempDigit;
                    currentMax = r;
                }
            }
            // Split digits into encrypted number and redundant data
            int[] redundant = new int[numDigitsRedun];
            // extractRedundant mirrors insertRedundant for reversed indices. Key digits arrive
            // most significant first, so numericValue rebuilds the key, and redundant is filled
            // top-down to restore Encrypt's order. Data digits are packed to the front, most
            // significant first, matching mask index n.
            int numericValue = 0, insertAt = 0, dropAt = numDigitsRedun;
            for (int n = 0; n < numDigitsOut; ++n)
            {
                if (extractRedundant(n))
                {
                    redundant[--dropAt] = digits[n];
                    numericValue = numericValue * 10 + digits[n];
                }
                else
                    digits[insertAt++] = digits[n];
            }
            //  Decrypt encrypted number
            decimal number = 0;
            for (int n = 0; n < numDigitsIn; n++)
            {
                int digit = digits[n];
                for (int rd = 0; rd < numDigitsRedun; rd++)
                    digit -= masks[rd, redundant[rd], n];
                digit %= 10;
                if (digit < 0)
                    digit += 10;
                number = number * 10 + digit;
            }
            // Removes the offset mod 10^numDigitsIn, lifting a negative remainder back into range.
            number = (number - premask) % expNumDigitsIn;
            if (number < 0)
                number += expNumDigitsIn;
            // Only OneToOne can be checked, since a OneToMany key was random and leaves nothing to
            // recompute.
            if (encryptionType == CryptoType.OneToOne && keyFromNumber(number) != numericValue)
                return null;
            string text2 = number.ToString("F0");
            int count = numDigitsIn - text2.Length;
            if (count > 0)
                text2 = new string('0', count) + text2;
            return text2;
        }

        private void initEncryption()
        {
            premask = 987654321123456789L;
            expNumDigitsIn = 1;
            for (int n = 0; n < numDigitsIn; n++)
                expNumDigitsIn *= 10;
            expNumDigitsRedun = 1;
            for (int n = 0; n < numDigitsRedun; n++)
                expNumDigitsRedun *= 10;
            generateCryptoMasks();
        }

        /// <summary>
        /// Sieves the odd numbers from 3: index k holds 2k+3, and striking from index d+k hits 3d
        /// and then every further 2d. This leaves only odd primes, which are then packed to the
        /// front.
        /// </summary>
        private void generateCryptoMasks()
        {
            int[] restList = new int[1500];
            for (int n = 0; n < restList.Length; n++)
                restList[n] = (n + 1) * 2 + 1;
            for (int k = 0; k < restList.Length / 2; k++)
                if (restList[k] > 0)
                {
                    int divisor = restList[k];
                    int nextDivide = divisor + k;
                    while (nextDivide < restList.Length)
                    {
                        restList[nextDivide] = 0;
                        nextDivide += divisor;
                    }
                }
            int validCount = 0;
            for (int n = 0; n < restList.Length; n++)
                if (restList[n] > 0)
                    restList[validCount++] = restList[n];
            masks = new byte[numDigitsRedun, 10, numDigitsIn];
            long maxNumber = 1;
            for (int n = 0; n < 49; n++)
                maxNumber *= 2;
            double divisorNumber = maxNumber;
            int NumbersArrayPos = 0, bitCounter = 15;
            long randomNumber = 0;
            // Each mask digit comes from |sin(prime)| scaled by 2^49 and read one decimal digit at
            // a time from the low end. Zeros are skipped, and a new prime is used after a fixed
            // count of digits. The tables depend only on the sizes, so Encrypt and Decrypt build
            // identical ones.
            for (int n = 0; n < 10; n++)
                for (int r = 0; r < numDigitsRedun; r++)
                {
                    for (int k = 0; k < numDigitsIn; k++)
                    {
                        byte digit = 0;
                        while (digit == 0)
                        {
                            if (bitCounter++ == 15)
                            {
                                randomNumber = (long)(Math.Abs(Math.Sin(restList[NumbersArrayPos++])) * divisorNumber);
                                bitCounter = 0;
                            }
                            long Quot2 = randomNumber / 10;
                            digit = (byte)(randomNumber - Quot2 * 10);
                            randomNumber = Quot2;
                        }
                        masks[r, n, k] = digit;
                    }
                }
        }

        /// <summary>
        /// Hashes the 16 bytes of decimal.GetBits with MD5 and sums every other hash byte
        /// round-robin into numDigitsRedun buckets. It then chains the sums by ×10 and keeps the
        /// low numDigitsRedun digits.
        /// </summary>
        private int keyFromNumber(decimal number)
        {
            int[] intList = decimal.GetBits(number);
            List<byte> byteList = new List<byte>();
            foreach (int i in intList)
                byteList.AddRange(BitConverter.GetBytes(i));
            byte[] hash = hashGen.ComputeHash(byteList.ToArray());
            int hashHeads = numDigitsRedun == 0 ? 1 : numDigitsRedun;
            int[] digitSum = new int[hashHeads];
            int pickDigit = 0;
            for (int n = 0; n < hash.Length; ++n)
            {
                digitSum[pickDigit++] += hash[n++];
                if (pickDigit == hashHeads)
                    pickDigit = 0;
            }
            Int64 key = 0;
            for (pickDigit = 0; pickDigit < numDigitsRedun; ++pickDigit)
                key = key * 10 + digitSum[pickDigit];
            return (int)(key % expNumDigitsRedun);
        }

        /// <summary>
        /// True for odd slots among the first 2×numDigitsRedun and for every slot from
        /// 2×numDigitsIn on; for 22 in and 6 redundant digits these are the odd slots 1–11.
        /// </summary>
        private bool insertRedundant(int pos)
        {
            if (pos >= numDigitsIn + numDigitsIn) return true;
            if ((pos & 1) == 1 && ((pos - 1) / 2) < numDigitsRedun) return true;
            return false;
        }

        private bool extractRedundant(int pos)
        {
            return insertRedundant(numDigitsOut - pos - 1);
        }
    }
}
