/*
 * Reversibly scrambles a fixed-width decimal number into a longer digit string and back. The
 * constructor builds digit masks from a fixed sine-of-primes sequence, so instances with the same
 * widths agree. Encrypt adds a fixed offset and derives redundant key digits, an MD5 hash of the
 * number for OneToOne or a random value for OneToMany. It then interleaves those key digits with
 * the masked input digits and chains all digits together. Decrypt reverses these steps, and for
 * OneToOne it rejects a string whose recomputed hash does not match.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace PicSure {
    /// <summary>
    /// This class provides encryption services for the PicSure environment.
    /// </summary>
    public class PicSureEncryption {
	public enum CryptoType {OneToOne,OneToMany}

	/// <summary>
	/// These caps keep 10^numDigitsOut inside decimal's range and 10^numDigitsRedun inside int.
	/// </summary>
	private const int numDigitsOutMax = 28;
	private const int numDigitsRedunMax = 9;

	private CryptoType encryptionType;
	private readonly int numDigitsIn, numDigitsOut, numDigitsRedun;
	private decimal expNumDigitsIn;
	private int expNumDigitsRedun;
	private long premask;
	private byte [,,] masks;
	private readonly Random randomGen = new Random();
        private readonly MD5 hashGen = MD5.Create();

	public PicSureEncryption(int inDigits,int outDigits,CryptoType type) {
            encryptionType = type;
            numDigitsIn = inDigits;
            numDigitsOut = outDigits;
	    numDigitsRedun = outDigits - inDigits;

	    Debug.Assert(numDigitsIn > 0,"Number of input digits must be greater than zero.");
	    Debug.Assert(outDigits > 0,"Number of output digits must be greater than zero.");
	    Debug.Assert(numDigitsRedun >= 0,"Number of output digits must equal or exceed number of input digits.");
	    Debug.Assert(numDigitsRedun <= numDigitsRedunMax,"Implied number of redundant digits cannot exceed 9.");
	    Debug.Assert(outDigits <= numDigitsOutMax,"Number of output digits cannot exceed 28.");

	    initEncryption();
	}

	/// <summary>
	/// This method takes as input a parameterized number, and outputs an encrypted string
	/// </summary>
	/// <param name="number"></param>
	/// <returns></returns>
	public string Encrypt(string number) { return Encrypt(decimal.Parse(number)); }
        public string Encrypt(decimal number) {
	    Debug.Assert(number >= 0,"Number to encrypt is negative.");
	    Debug.Assert(number < expNumDigitsIn,"Number to encrypt is too large.");

	    // The key has numDigitsRedun digits. OneToOne makes it a function of the plain number so
	    // that Decrypt can check it.
	    int key = encryptionType == CryptoType.OneToOne ? keyFromNumber(number) : randomGen.Next(expNumDigitsRedun);

	    number = (number + premask) % expNumDigitsIn;

	    /* Precompute the redundancy parts from the key */

	    byte [] redunText = new byte[numDigitsRedun];
	    // Key digits are split low first: key 123456 gives redunText {6,5,4,3,2,1}.
	    for (int i=0;i<numDigitsRedun;++i) {
	        int nextKey = key / 10;
		redunText[i] = (byte)(key - nextKey*10);
		key = nextKey;
	    }

	    int [] outNumber = new int[numDigitsOut];
	    int cv;
	    int digitsInLeft = numDigitsIn;
	    int nextRedunIndex = 0;
	    for (int i=0;i<numDigitsOut;++i) {
		// Redundant digits take the odd positions 1, 3, ... up to 2*numDigitsRedun-1, plus any
		// position at or past 2*numDigitsIn. For 22 in and 28 out that is 1, 3, 5, 7, 9, 11, which
		// leaves 22 positions for input digits.
		if (insertRedundant(i)) {
                    outNumber[i] = redunText[nextRedunIndex++];
		} else {
		    var nextNumber = Math.Truncate(number / 10);
		    cv = (int)(number - nextNumber * 10);

                    // Input digits come least significant first, so the first uses mask column
                    // numDigitsIn-1 and the last uses column 0, matching Decrypt's order.
                    digitsInLeft--;
                    for (int j=0;j<numDigitsRedun;++j) cv += masks[j,redunText[j],digitsInLeft];
		    outNumber[i] = cv % 10;
		    number = nextNumber;
		}
	    }

	    // Chain the output digits so that each digit depends on the others

	    int parityBit = numDigitsOut & 1;
	    int index = numDigitsOut / 2;
	    cv = outNumber[index];
	    // Each pass starts at the middle and zigzags outward, for 28 digits visiting 14, 13, 15,
	    // 12, 16, ..., 27, 0. Each digit becomes itself minus the previous result mod 10, and then
	    // the middle takes the final result, so ten passes spread every digit into all the others.
	    for (int pass=0;pass<10;++pass) {
		for (int i=1;i<numDigitsOut;++i) {
		    int nextIndex = (i&1) == parityBit ? index+i : index-i;
	            cv = outNumber[nextIndex] - cv;
			if (cv < 0) cv += 10;
		        outNumber[nextIndex] = cv;
		    index = nextIndex;
		}

	        int lastIndex = numDigitsOut / 2;	    
                cv = outNumber[lastIndex] - cv;
			if (cv < 0) cv += 10;
		        outNumber[lastIndex] = cv;
		    index = lastIndex;
	   }

	    var sb = new StringBuilder("",numDigitsOut);
	    for (int i=0;i<numDigitsOut;++i) sb.Append((char)(0x30 | outNumber[i]));
	    return sb.ToString();
	}

	/// <summary>
	/// This method takes an encrypted string and returns a parameterized value
	/// </summary>
	/// <param name="number"></param>
	/// <returns></returns>
	public string Decrypt(decimal number) { return Decrypt(number.ToString()); }
	public string Decrypt(string text) {
	    Debug.Assert(text.Length <= numDigitsOut,"Number to decrypt is too long.");

	    var num = new int[numDigitsOut];
	    for (int i=0;i<numDigitsOut;++i) {
	        // Characters are read from the right, so num mirrors Encrypt's outNumber. Missing
	        // leading characters count as '0', which restores zeros lost when the value passed
	        // through decimal.
	        char c = i < text.Length ? text[text.Length-i-1] : '0';
	        if (!char.IsDigit(c)) return null;
	        num[i] = (c & 15);
	    }

	    //Reverse the checkbit algorithm
	    int cv;
	    int index = numDigitsOut-1;
	    int parityBit = (numDigitsOut-1)/2;
	    // Walks Encrypt's chain backwards from its last step, adding each position's predecessor
	    // back on mod 10. Indexes are mirrored, so parityBit here is the mirror of Encrypt's
	    // middle position.
	    for (int i=parityBit,pass=0;pass<10;++pass) {
		index = numDigitsOut-1;
	        cv = num[i] + num[index];
	           if (cv > 9) cv -= 10;
	        num[i] = (byte)cv;
	        i = index;

	        for (int j=numDigitsOut-1;j>0;--j) {
		    index = i <= parityBit ? i+j : i-j;

		    cv = num[i] + num[index];
	               if (cv > 9) cv -= 10;
	            num[i] = (byte)cv;
	            i = index;
	        }
	    }

	    var redun = new int[numDigitsRedun];
	    int key = 0;
	    int digitsInPtr = 0;
	    int rp = numDigitsRedun;

	    // Redundant digits are met most significant first. That lets key be rebuilt directly,
	    // while redun fills from the end to match redunText; input digits are compacted to the
	    // front, most significant first.
	    for (int i=0;i<numDigitsOut;++i) if (extractRedundant(i)) {
		    redun[--rp] = num[i];
		    key = key*10 + num[i];
	    } else num[digitsInPtr++] = num[i];
		    
	    decimal number = 0;
	    for (int i=0;i<numDigitsIn;++i) {
	        cv = num[i];
		for (int j=0;j<numDigitsRedun;++j) cv -= masks[j,redun[j],i];

     	        cv %= 10;
		if (cv < 0) cv += 10;
		number = number * 10 + cv;
	    }

	    // Decimal % keeps the sign of the dividend, so a negative remainder is moved back into
	    // range.
	    number = (number - premask) % expNumDigitsIn;
	    if (number < 0) number += expNumDigitsIn;

	    if (encryptionType == CryptoType.OneToOne) {
	        // For OneToOne, the hash key recomputed from the result must equal the redundant
	        // digits read back, or null is returned. OneToMany keys were random, so they cannot be
	        // checked.
	        if (keyFromNumber(number) != key) return null;	// key does not match, so return null
	    }

	    string unencryptedText = number.ToString("F0");
	    int count = numDigitsIn - unencryptedText.Length;
	    // Pads to numDigitsIn: with 22 input digits, 5 becomes 21 zeros followed by 5.
	    if (count > 0) unencryptedText = new string('0',count) + unencryptedText;

	    return unencryptedText;
	}

	/// <summary>
	/// Initialize the masking arrays and compute the needed constants
	/// </summary>
	private void initEncryption() {
	    premask = 987654321123456789L;

	    expNumDigitsIn = 1;
	    for (int i=0;i<numDigitsIn;++i) expNumDigitsIn *= 10;

	    expNumDigitsRedun = 1;
	    for (int i=0;i<numDigitsRedun;++i) expNumDigitsRedun *= 10;
	    generateCryptoMasks();
	}

	private void generateCryptoMasks() {
	    int [] primes = new int [1500];

	    // Holds the odd numbers 3, 5, ..., 3001. Stepping by p from index n marks 3p, 5p, ... as
	    // non-prime, and sieving the first half covers every factor below sqrt(3001).
	    for (int i=0;i<primes.Length;++i) primes[i] = (i+1) * 2 + 1;

	    for (int n=0;n<primes.Length/2;++n) {
	        if (primes[n] == 0) continue;

		for (int i=n+primes[n];i<primes.Length;i+=primes[n]) primes[i] = 0;
	    }

	    int primeCount = 0;
	    for (int i=0;i<primes.Length;++i) if (primes[i] > 0) primes[primeCount++] = primes[i];

	    masks = new byte[numDigitsRedun,10,numDigitsIn];

            unchecked {
	        long limit = 1;
	        for (int i=0;i<49;++i) limit *= 2;

	        double fLimit = limit;
	        int ptr = 0;
	        int primeIndex = 15;
	        long value = 0;

	        for (int i=0;i<10;++i) {
		    for (int r=0;r<numDigitsRedun;++r) {
		        for (int j=0;j<numDigitsIn;++j) {
			    byte digit;
		    	    do {
				    // Each seed is |sin(prime)| scaled by 2^49 and peeled into decimal digits, low
				    // first. Zero digits are skipped, so every mask digit is 1-9, and a new prime
				    // is taken after a fixed count of draws.
				    if (primeIndex++ == 15) {
					Debug.Assert(ptr < primeCount,"Insufficient number of prime seed values.");
		    		        value = (long)(Math.Abs(Math.Sin(primes[ptr++]))*fLimit);
		    		        primeIndex = 0;
				    }

		    		    long nextValue = value / 10;
		    		    digit = (byte)(value-nextValue*10);
		    		    value = nextValue;
		    	    } while (digit == 0);

		            masks [r,i,j] = digit;
		        }
		    }
	        }
	    }
	}
	/// <summary>
	/// Compute a redundancy hash value from a number
	/// </summary>
	/// <param name="number"></param>
	/// <returns></returns>
	private int keyFromNumber(decimal number) {
	    int [] numbers = decimal.GetBits(number);
	    List<byte> nBytes = new List<byte>();
	    foreach (int n in numbers) {
                nBytes.AddRange(BitConverter.GetBytes(n));
	    }

	    byte [] dig = hashGen.ComputeHash(nBytes.ToArray());

	    // With zero redundant digits one slot is still needed, and the key ends as 0.
	    int lenNr = numDigitsRedun == 0 ? 1 : numDigitsRedun;
	    int [] nr = new int [lenNr];

	    int ptr = 0;
	    for (int i=0;i<dig.Length;++i) {
	        // The extra i++ means only bytes 0, 2, ..., 14 of the 16-byte digest are used, summed
	        // round-robin into the slots.
	        nr[ptr++] += dig[i++];
	        if (ptr == lenNr) ptr = 0;
	    }

	    long key = 0;
	    ptr =0;
	    // Slots can exceed 9, so this is a weighted sum rather than a digit concatenation. The
	    // remainder keeps only numDigitsRedun digits.
	    for (;ptr<numDigitsRedun;++ptr) key = key * 10 + nr[ptr];

	    return (int)(key % expNumDigitsRedun);
	}

	private bool insertRedundant(int pos) {
	    if (pos >= numDigitsIn+numDigitsIn) return true;
	    if ((pos&1) == 1) {
	        int pp = (pos-1) / 2;
	        if (pp < numDigitsRedun) return true;
	    }

	    return false;
	}

	private bool extractRedundant(int pos) { return insertRedundant(numDigitsOut-pos-1);}
    }
}
