/*
 * Turns a non-negative number of a fixed digit count into a longer decimal digit string, and turns
 * such a string back into the zero-padded number. The constructor fixes the input and output digit
 * counts, then initEncryption builds the powers of ten and the masks table that Encrypt and
 * Decrypt share; no other shown code changes that state afterwards. Encrypt offsets the number by
 * premask and picks a key: an MD5-derived one for OneToOne, a random one for OneToMany. It
 * interleaves the key digits with masked number digits and then runs ten rounds of chained digit
 * subtraction. Decrypt reads the string from its last character, runs chained additions, splits
 * key digits from number digits, and removes the masks and the offset. For OneToOne it returns
 * null when the key recomputed from the result differs from the stored one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Linq;
using System.Security.Cryptography;

namespace ZenriLor
{
    public class PicSureEncryption
    {
        public enum CryptoType {OneToOne, OneToMany};

        private const int numDigitsOutMax = 28; // Up to 28 output digits are allowed.
        private const int numDigitsRedunMax = 9; // The number of redundant digits (that is, key digits) cannot exceed this number.
        
        private PicSureEncryption.CryptoType encryptionType;
        private readonly int numDigitsIn;
        private readonly int numDigitsOut;
        private readonly int numDigitsRedun;
        /// <summary>
        /// 10^numDigitsIn as a decimal. Up to 10^28 fits in decimal, so input values are kept
        /// modulo this.
        /// </summary>
        private decimal expNumDigitsIn;
        /// <summary>
        /// 10^numDigitsRedun. The limit of 9 redundant digits keeps this at most 10^9, which fits
        /// in an int.
        /// </summary>
        private int expNumDigitsRedun;
        /// <summary>
        /// Added to every input modulo expNumDigitsIn before masking, and subtracted again in
        /// Decrypt.
        /// </summary>
        private long premask;
        /// <summary>
        /// Indexed [key digit position, key digit value 0-9, input digit position]. Each entry is a
        /// digit from 1 to 9.
        /// </summary>
        private byte[,,] masks;
        private readonly RandomNumberGenerator randomGen = RandomNumberGenerator.Create();
        private readonly MD5 hashGen = MD5.Create();
        
        public PicSureEncryption(int inDigits, int outDigits,
                                PicSureEncryption.CryptoType type)
        {
            // Constructor parameters:
            // inDigits: The number of digits to encrypt. Must be greater than 0.
            // outDigits: The number of digitts for encrypted output. Must be
            //  greater than or equal to inDigits, and also less than or equal to
            //  numDigitsOutMax.
            // type: Can be OneToOne where the same input number always produces
            //  the same encrypted output. The encrypted value also allows the
            //  original input value to be easily extracted.
            //  OneToMany generates random encrypted output for the same input,
            //  and the random output is impossible to decode.
            
            encryptionType = type;
            numDigitsIn = inDigits;
            numDigitsOut = outDigits;
            numDigitsRedun = outDigits - inDigits;
            // These checks run only in builds that define DEBUG. Other builds accept any counts
            // without checking them.
            Debug.Assert(numDigitsIn > 0,
                "Number of input digits must be greater than zero.");
            Debug.Assert(outDigits > 0,
                "Number of output digits must be greater than zero.");
            Debug.Assert(numDigitsRedun >= 0, "Number of output digits " +
                "must equal or exceed number of input digits.");
            Debug.Assert(numDigitsRedun <= numDigitsRedunMax, 
                "Implied number of redundant digits cannot exceed " +
                numDigitsRedunMax);
            Debug.Assert(outDigits <= numDigitsOutMax,
                "Number of output digits cannot exceed " + numDigitsOutMax);
            
            // Must run after the digit counts are set, because the mask table and the powers of
            // ten are sized from them.
            initEncryption();
        }
        
        public string Encrypt(string number)
        {
            return Encrypt(decimal.Parse(number));
        }

        public string Encrypt(decimal number)
        {
            Debug.Assert(number >= 0m, "Number to encrypt is negative.");
            Debug.Assert(number < expNumDigitsIn,
                "Number to encrypt is too large.");
            
            // With no redundant digits, both key sources yield 0.
            int key = encryptionType == CryptoType.OneToOne ?
                    keyFromNumber(number) : nextRandomKey();
            // Example with 2 input digits: premask mod 100 is 89, so 5 becomes 94.
            number = (number + premask) % expNumDigitsIn;
            
            byte[] redun = new byte[numDigitsRedun];
            int digit;
            // Splits the key least significant digit first. Key 472 gives redun = [2, 7, 4].
            for (int i = 0; i < numDigitsRedun; ++i)
            {
                int kp = key / 10;
                redun[i] = (byte)(key - kp * 10);
                key = kp;
            }
            
            int[] freshOut = new int[numDigitsOut];
            int numDigits = numDigitsIn;
            int r = 0;
            // insertRedundant picks the slots that receive key digits. Every other slot takes the
            // next digit of the number, units digit first.
            for (int i = 0; i < numDigitsOut; ++i)
            {
                if (insertRedundant(i))
                {
                    freshOut[i] = redun[r++];
                }
                else
                {
                    var rem = Math.Truncate(number / 10);
                    digit = (int)(number - rem * 10);
                    // The units digit uses mask column numDigitsIn-1 and the leading digit uses
                    // column 0, which matches the left-to-right rebuild in Decrypt.
                    numDigits--;
                    for (int j = 0; j < numDigitsRedun; ++j)
                    {
                        // Adds one mask per key digit, chosen by that digit's value. Example:
                        // digit 4 with masks 3 and 8 gives 15, stored as 5.
                        digit += masks[j, redun[j], numDigits];
                    }
                    freshOut[i] = digit % 10;
                    number = rem;
                }
            }

            // Each round walks outward from the middle slot, alternating sides, and ends back at
            // the middle. Every slot is replaced by itself minus the previously written digit, mod
            // 10.
            int rparity = numDigitsOut & 0x01;
            int pMidOut = numDigitsOut >> 1;
            digit = freshOut[pMidOut];
            for (int j = 0; j < 10; ++j)
            {
                for (int i = 1; i < numDigitsOut; ++i)
                {
                    // Example with 4 slots: a round visits 1, 3 and 0, then finishes at the middle
                    // slot 2.
                    int pOut = ((i & 0x01) == rparity) ?
                            pMidOut + i : pMidOut - i;
                    digit = freshOut[pOut] - digit;
                    if (digit < 0) digit += 10;
                    freshOut[pOut] = digit;
                    pMidOut = pOut;
                }
                // The middle slot closes the round, and its new value seeds the next round's
                // chain.
                int pIn = numDigitsOut >> 1;
                digit = freshOut[pIn] - digit;
                if (digit < 0) digit += 10;
                freshOut[pIn] = digit;
                pMidOut = pIn;
            }

            StringBuilder result = new StringBuilder("", numDigitsOut);
            for (int i = 0; i < numDigitsOut; ++i)
                result.Append((char)(0x30 | freshOut[i]));
            return(result.ToString());
        }
        
        public string Decrypt(decimal number)
        {
            // A decimal loses leading zeros here. The string overload pads them back as '0'
            // characters.
            return Decrypt(number.ToString());
        }

        public string Decrypt(string text)
        {
            Debug.Assert(text.Length <= numDigitsOut,
                "Number to decrypt is too long.");
            
            int[] freshOut = new int[numDigitsOut];
            int i, digit;
            for (i = 0; i < numDigitsOut; ++i)
            {
                // Reads the text from its last character. Slots past the text's length count as
                // leading zeros.
                char c = (i >= text.Length) ? '0' : text[text.Length - i - 1];
                // Any non-digit character makes the whole result null.
                if (!char.IsDigit(c)) return null;
                freshOut[i] = c & 0x0F;
            }
            
            // Each round starts at the middle slot and replaces each visited slot with itself plus
            // the next slot on a zigzag path, mod 10.
            int pMidOut = (numDigitsOut - 1) >> 1;
            int pOut = pMidOut;
            for (int j = 0; j < 10; ++j)
            {
                int nextMidOut = numDigitsOut - 1;
                digit = freshOut[pOut] + freshOut[nextMidOut];
                if (digit > 9) digit -= 10;
                freshOut[pOut] = digit;
                pOut = nextMidOut;
                for (i = numDigitsOut - 1; i > 0; --i)
                {
                    // Example with 3 slots: the path runs 1, 2, 0, 1.
                    nextMidOut = (pOut <= pMidOut) ? pOut + i : pOut - i;
                    digit = freshOut[pOut] + freshOut[nextMidOut];
                    if (digit > 9) digit -= 10;
                    freshOut[pOut] = digit;
                    pOut = nextMidOut;
                }
            }

            int[] redun = new int[numDigitsRedun];
            int key = 0;
            int pIn = 0;
            int j2 = numDigitsRedun;
            // extractRedundant mirrors the slot layout because the text was read in reverse. The
            // first key digit found becomes the most significant digit of key and fills redun from
            // its end.
            for (i = 0; i < numDigitsOut; ++i)
            {
                if (extractRedundant(i))
                {
                    redun[--j2] = freshOut[i];
                    key = (key * 10) + freshOut[i];
                }
                else
                {
                    // Packs the number digits into the front of freshOut, leading digit first.
                    freshOut[pIn++] = freshOut[i];
                }
            }

            decimal origNumber = 0m;
            for (int p = 0; p < numDigitsIn; ++p)
            {
                digit = freshOut[p];
                for (int j = 0; j < numDigitsRedun; ++j)
                {
                    digit -= masks[j, redun[j], p];
                }
                // C# % keeps the sign of the dividend, so negative sums are lifted back into 0-9.
                // Example: 5 minus masks 3 and 8 gives -6, which becomes 4.
                digit %= 10;
                if (digit < 0) digit += 10;
                origNumber = (origNumber * 10) + digit;
            }
            // Example with 2 input digits: 94 minus premask gives a remainder of -95, which
            // becomes 5 after the correction.
            origNumber = (origNumber - premask) % expNumDigitsIn;
            if (origNumber < 0m) origNumber += expNumDigitsIn;

            // A OneToMany key is random and cannot be checked, so only OneToOne results can be
            // rejected here.
            if (encryptionType == CryptoType.OneToOne &&
                    keyFromNumber(origNumber) != key)
                return null;

            // Pads the result to exactly numDigitsIn digits. Example: 7 with 3 input digits
            // becomes "007".
            string s = origNumber.ToString("F0");
            int n = numDigitsIn - s.Length;
            if (n > 0) s = new string('0', n) + s;
            
            return s;
        }

        private void initEncryption()
        {
            // The offset is a constant, so every instance with the same digit counts encrypts
            // alike.
            premask = 987654321123456789L;
            expNumDigitsIn = 1;
            for (int i = 0; i < numDigitsIn; ++i) expNumDigitsIn *= 10;
            expNumDigitsRedun = 1;
            for (int i = 0; i < numDigitsRedun; ++i) expNumDigitsRedun *= 10;
            generateCryptoMasks();
        }

        private void generateCryptoMasks()
        {
            const int maskPrimes = 15; // 15 digits are taken from each prime's value.

            // primes lists the prime numbers, starting with 3.
            int[] primes = new int[100 * maskPrimes]; // Should cover needs.

            // Compute initial sequence of odd numbers.
            for (int i = 0; i < primes.Length; ++i) primes[i] = (i + 1) * 2 + 1;
            
            // Sieve down to prime numbers.
            for (int i = 0; i < primes.Length / 2; ++i)
            {
                if (primes[i] <= 0) continue;
                // Slot i holds 2i+3, so stepping by that value from i reaches its odd multiples,
                // which are cleared. Sieving the first half is enough for values up to 3001.
                for (int n = i + primes[i]; n < primes.Length; n += primes[i])
                    primes[n] = 0;
            }
            
            // Compress down to only prime numbers list at front of array.
            int pEnd = 0;
            for (int i = 0; i < primes.Length; ++i)
                if (primes[i] > 0) primes[pEnd++] = primes[i];
            
            // Allocate space for masks.
            masks = new byte[numDigitsRedun, 10, numDigitsIn];
            
            // Scale factor that turns each prime's sine into a many digit value.
            long maxLimit = 1;
            // 2^49 is about 5.6e14, so each scaled sine gives at most 15 decimal digits.
            for (int i = 0; i < 49; ++i) maxLimit *= 2;
            double maxDivideLimit = maxLimit;
            
            // Fill up masks for all positons with values from prime generator.
            int pPrime = 0, usedPrimes = maskPrimes;
            long nextPrimeDigits = 0;
            for (int j = 0; j < 10; ++j)
            {
                for (int k = 0; k < numDigitsRedun; ++k)
                {
                    for (int i = 0; i < numDigitsIn; ++i)
                    {
                        byte digit;
                        do
                        {
                            // usedPrimes starts at maskPrimes, so the first draw loads a prime.
                            // After that, every 15 digits drawn, including skipped zeros, move on
                            // to the next prime.
                            if (usedPrimes++ == maskPrimes)
                            {
                                Debug.Assert(pPrime < pEnd,
                                    "Insufficient number of prime seed values.");
                                // Scales the absolute sine of the prime into an integer whose low
                                // digits become masks.
                                nextPrimeDigits = (long)(Math.Abs(
                                    Math.Sin(primes[pPrime++])) * maxDivideLimit);
                                usedPrimes = 0;
                            }
                            long rem = nextPrimeDigits / 10;
                            digit = (byte)(nextPrimeDigits - rem * 10);
                            nextPrimeDigits = rem;
                        } while (digit == 0);
                        
                        masks[k, j, i] = digit;
                    }
                }
            }
        }

        private int nextRandomKey()
        {
            byte[] bytes = new byte[4];
            randomGen.GetBytes(bytes);
            // Reduces 32 random bits into the range 0 to 10^numDigitsRedun - 1. It is 0 when there
            // are no redundant digits.
            return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)expNumDigitsRedun);
        }

        private int keyFromNumber(decimal number)
        {
            // Hashes the decimal's four raw ints, including its scale. So 5 and 5.0 give different
            // keys.
            int[] parts = decimal.GetBits(number);
            List<byte> byteList = new List<byte>();
            foreach (var part in parts)
            {
                byteList.AddRange(BitConverter.GetBytes(part));
            }
            byte[] hash = hashGen.ComputeHash(byteList.ToArray());
            // Keeps at least one total so the index wrap below works when there are no redundant
            // digits.
            int numRedundantDigits = numDigitsRedun == 0 ? 1 : numDigitsRedun;
            int[] keyTotals = new int[numRedundantDigits];
            int j = 0;
            // Hash bytes are added round-robin into the totals.
            for (int i = 0; i < hash.Length; ++i)
            {
                keyTotals[j++] += hash[i++];
                if (j == numRedundantDigits) j = 0;
            }

            long keyValue = 0;
            j = 0;
            // Totals may exceed 9, so they are combined as a decimal-weighted sum and then reduced
            // modulo 10^numDigitsRedun.
            while (j < numDigitsRedun)
                keyValue = (keyValue * 10) + keyTotals[j++];
            return((int)(keyValue % expNumDigitsRedun));
        }

        /// <summary>
        /// Marks key slots at odd positions 1, 3, 5 and so on for the first numDigitsRedun key
        /// digits, plus every slot from 2*numDigitsIn on. Checking both the case of fewer key
        /// digits than input digits and the case of more shows it marks exactly numDigitsRedun
        /// slots. Example with 3 input and 5 output digits: the layout is N R N R N.
        /// </summary>
        private bool insertRedundant(int pos)
        {
            // Array locations are number from left to right, starting with 0.
            // Computed index for Array j entry, for numeric digit i.
            //    j = i << 1.
            // Inverted calculation for index j of array slot into digit i.
            //    i = (j - 1) >> 1. Use when j is odd.
            if (pos >= (numDigitsIn << 1)) return true;
            if ((pos & 0x01) == 1)
            {
                int i = (pos - 1) >> 1;
                if (i < numDigitsRedun) return true;
            }
            return false;
        }

        private bool extractRedundant(int pos)
        {
            // Applies the Encrypt layout to the mirrored position, because Decrypt fills freshOut
            // from the end of the text.
            return insertRedundant(numDigitsOut - pos - 1);
        }
    }
}
