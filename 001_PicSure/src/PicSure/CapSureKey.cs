using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace PicSure {
    /// <summary>
    /// This class is used for generating and decoding CapSure Registration Keys.
    /// The key data is constructed as follows (MSB->LSB) -
    ///	nameHash - 0-999999
    ///	CapSureId - 1-1000 (stored as 0-999)
    ///	photoId - 0-999999
    ///	CapSureTag - up to 4 chars (A-Z0-9#-&amp;)
    /// The 22-digit key data is encrypted into 28 digits (6 redundant digits) and
    /// written as a 20-character key ('P' followed by 19 base-32 characters).
    /// </summary>
    static class CapSureKey {
	const int numKeyDigits = 28;
	const int numKeyDataDigits = 22;
	const int capSureIdSpan = 1000;
	const int nameHashSpan = 1000000;
	const int photoIdSpan = 1000000;
        static readonly decimal keySpaceSpan = 0;
	/// <summary>
	/// Product of all field ranges: 10^6 name hashes × 1000 ids × 10^6 photo ids × 40^4 tag values
	/// = 2.56e21. The 40 is 39 tag characters plus the empty value.
	/// </summary>
	static readonly decimal keySpan = 1000000000 * (decimal)Math.Pow(tagChars.Length + 1,4) * 1000000;
	const string tagChars ="ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789#-&";
	/// <summary>
	/// 32 symbols, one per base-32 digit. I, O, 0 and 1 are left out.
	/// </summary>
	const string keyChars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

	static CapSureKey() {
	    keySpaceSpan = 1;
	    // 10^28 is the count of possible 28-digit encrypted values.
	    for (int i=0;i<numKeyDigits;++i) keySpaceSpan *= 10;
	}

        public static string EncodeCapSureKey(string name,string capSureIdText,string capSureTag,string photoIdText) {
	    int capSureId;
	    if (!int.TryParse(capSureIdText,out capSureId) ||
	         capSureId < 1 || capSureId > capSureIdSpan) {
	        MessageBox.Show("CapSure Id must be 1-1000.");
	        return null;
	    }

	    // check capSure Tag for acceptable characters
	    if (0 > capSureTag.Length || capSureTag.Length > 4) {
	        MessageBox.Show("CapSure tag must be 1-4 characters.");
		return null;
	    }

	    foreach (char tagCharacter in capSureTag) if (tagChars.IndexOf(tagCharacter) == -1) {
	       MessageBox.Show("All tag characters must be one of following -\n   ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789#-&");
	       return null;
	    }

	    // An empty photo id is treated as 0.
	    if (String.IsNullOrEmpty(photoIdText)) photoIdText = "0";
	    int photoId;
	    if (!int.TryParse(photoIdText,out photoId) ||
	         photoId < 0 || photoId >= 1000000) {
	        MessageBox.Show("Photo Id must be between 0 and 999999.");
	        return null;
	    }

	    decimal key;

	    key = hashName(name);		// name hash is 0-999999
	    // Mixed-radix packing, name hash most significant. Example: hash 5, id 1, photo 7 gives
	    // (5*1000+0)*1000000+7 = 5000000007.
	    key = key * capSureIdSpan + capSureId - 1;
	    key = key * 1000000 + photoId;

	    capSureTag = capSureTag.ToUpper();
	    for (int i=0;i<4;++i) {
	        // Each tag character is stored as its index plus one, so 0 means no character. Short
	        // tags are zero-padded in the low positions, e.g. "A" adds 1*40^3 = 64000.
	        int cv = i < capSureTag.Length ? tagChars.IndexOf(capSureTag[i])+1 : 0;
		key = key*(tagChars.Length+1) + cv;
	    }

            // Extended Registration Key to encode new set of parameters
	    var cryptoEngine = new PicSureEncryption(numKeyDataDigits,numKeyDigits,PicSureEncryption.CryptoType.OneToOne);
            var spacedKey = cryptoEngine.Encrypt(key);
	    // Parsing drops leading zeros of the 28-digit text. Decrypt pads them back.
	    var text = encodeRegistrationKey(decimal.Parse(spacedKey));
	    // Inserting right to left keeps the earlier offsets valid. The result is
	    // "Pxxx-xxxx-xxxx-xxxx-xxxx".
	    text = text.Insert(16,"-").Insert(12,"-").Insert(8,"-").Insert(4,"-");
	    return text;
	}

	/// <summary>
	/// This method will return true if the key is decoded. The decoded information will be copied to the out variables.
	/// The name given will be matched to the encoded name.
	/// </summary>
	/// <param name="keyText"></param>
	/// <param name="name"></param>
	/// <param name="nameOkay"></param>
	/// <param name="systemId"></param>
	/// <param name="capSureTag"></param>
	/// <param name="photoId"></param>
	public static bool DecodeCapSureKey(string keyText,string name,out bool nameOkay,out int systemId,out string capSureTag,out int photoId) {
	    // set defaults incase of failure
	    nameOkay = false;
	    systemId = -1;
	    capSureTag = "";
	    photoId = 0;

	    keyText = keyText.Replace("-","");	// Remove any formating dashes
	    decimal number = decodeRegistrationKey(keyText);
	    // A value of 10^28 or more cannot come from a 28-digit encryption.
	    if (number == -1 || number >= keySpaceSpan)	return false;

            var cryptoEngine = new PicSureEncryption(numKeyDataDigits,numKeyDigits,PicSureEncryption.CryptoType.OneToOne);
            keyText = cryptoEngine.Decrypt(number);
            if (keyText == null) return false;
	    decimal key = decimal.Parse(keyText);
	    // The decrypted value must fit the packed fields.
	    if (key >= keySpan) return false;	// Out of range result

	    // Extract key information
	    for (int i=0;i<4;++i) {
                int cv = extractKeyValue(ref key,tagChars.Length+1);
		if (cv > 0) capSureTag += tagChars[cv-1];
	    }
	    // Tag values come out last character first, so the string is reversed. Zero slots were
	    // skipped.
	    capSureTag = new string(capSureTag.Reverse().ToArray());
	    if (capSureTag.Any(character => !tagChars.Contains(character))) return false;

	    photoId = extractKeyValue(ref key,1000000);
	    systemId = extractKeyValue(ref key,capSureIdSpan);
	    systemId = systemId + 1;
	    // The remaining quotient is the name hash, below 10^6 because key < keySpan.
	    int nameHash = (int)key;
	    nameOkay = nameHash == hashName(name);

	    return true;
	}

	/// <summary>
	/// This method returns a non-negative hash code (0-999999) for the given text
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
	static int hashName(string text) {
	    int d = 0;
	    // Multiplication binds tighter than XOR, and overflow wraps.
	    foreach (char c in text) d = d * 11 ^ c.GetHashCode();
	    // The remainder keeps the sign, so d is in -999999..999999 before negation.
	    d %= 1000000;
	    if (d < 0) d = d == int.MinValue ? 0 : -d; // negate
	    return d;
	}

	/// <summary>
	/// This method generates a 20-character key from an encrypted number. Format -
	///   Prefix      - P
	///   Encoded key - 19 base-32 characters, least significant first
	/// </summary>
	/// <param name="key"></param>
	/// <returns>A string of key characters is returned</returns>
	static string encodeRegistrationKey(decimal key) {
	    string k = "";
	    decimal d = key;
	    // The lowest base-32 digit is emitted first. 19 digits hold up to 32^19 ≈ 3.96e28, which
	    // covers every value below 10^28.
	    for (int i=0;i<19;++i) {
	        decimal x = Math.Truncate(d / 32);
		int index = (int)(d - x * 32);
		d = x;
		k += keyChars[index];
	    }
	    Debug.Assert(d == 0,"Key too large to encode!");
	    
	    return "P"+k;
	}

	/// <summary>
	/// This method returns the encrypted number encoded in a 20-character key, or -1 if the key is invalid
	/// </summary>
	/// <param name="RegistrationKey"></param>
	/// <returns></returns>
	static decimal decodeRegistrationKey(string RegistrationKey) {
	    decimal key=default(decimal);

	    // Dashes must already be removed.
	    if (RegistrationKey.Length != 20) return -1;
	    if (RegistrationKey[0] != 'P') return -1;
	    // Reads from the last character down to index 1, so the last character is most
	    // significant, mirroring encode. Index 0 is the 'P'.
	    for (int i=19;i > 0; i--) {
	        int index = keyChars.IndexOf(RegistrationKey[i]);
	        if (index < 0) return -1;
	        key = key * 32 + (byte)index;
	    }

	    return key;
	}

	/// <summary>
	/// Returns key mod radix and leaves the quotient in key. Example: 12345 with radix 1000 returns
	/// 345 and leaves 12.
	/// </summary>
	static int extractKeyValue(ref decimal key,int radix) {
	     decimal d = Math.Truncate(key / radix);
	     int v = (int)(key - d * radix);
	     key = d;
	     return v;
	}
    }
}
