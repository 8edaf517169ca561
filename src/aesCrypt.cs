/*
 * Encrypts and decrypts strings with Rijndael in ECB mode with PKCS7 padding, passing ciphertext
 * around as Base64. Both directions derive the key the same way, from the MD5 hex string of the
 * static key field. Changing that field therefore makes earlier output impossible to decrypt.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class aesCrypt
{
	static public 	String 		CALTENOR_CRYPTKEY		= 	"CRYPT_KEY_PLACEHOLDER";

    //===================================================
    static public string Encrypt(string toEncrypt)
    {
        // salt
        String salt = MD5(CALTENOR_CRYPTKEY);

        byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
        // MD5 returns 32 hex characters, which are 32 bytes in UTF-8 and so form a 256-bit key.
        // ECB uses no IV, so equal inputs give equal output.
        byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(salt);
        RijndaelManaged rDel = new RijndaelManaged();

        rDel.Key = keyArray;
        rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
        rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

	//===================================================
	static public string Decrypt(string toDecrypt)
	{
		// salt
		String salt = MD5(CALTENOR_CRYPTKEY);
		byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(salt);

        // Malformed Base64, a different key or bad padding makes this method throw.
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
		RijndaelManaged rDel = new RijndaelManaged();

		rDel.Key = keyArray;
		rDel.Mode = System.Security.Cryptography.CipherMode.ECB;
		rDel.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Encoding.UTF8.GetString(resultArray);
	}

    //===================================================
    static public string MD5(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();

        byte[] bytes = ue.GetBytes( strToEncrypt );

        // encrypt bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash( bytes );

        // Convert the encrypted bytes back to a string (base 16)
        string hashString = "";

        for( int i = 0; i < hashBytes.Length; i++ )
        {
            // Each byte becomes two lowercase hex digits, so 10 becomes 0a and the 16 hash bytes
            // yield 32 characters.
            hashString += System.Convert.ToString( hashBytes[ i ], 16 ).PadLeft( 2, '0' );
        }

        return hashString.PadLeft( 32, '0' );
    }
}
