/*
 * Symmetric AES helpers that turn strings or byte arrays into ciphertext and back, using a key
 * given as text. Every path ends in Encrypt or Decrypt, and each call builds a new RijndaelManaged
 * with the key's UTF-8 bytes, ECB mode and PKCS7 padding, so both sides need only the same key
 * string. The wrappers add UTF-8 and Base64: EncryptBase64 calls ToUtf8Encrypt, which calls
 * Encrypt, while DecryptBase64 and DecryptToString call Decrypt and then turn the bytes into UTF-8
 * text. No state is kept between calls.
 */
using System;
using System.Text;
using System.Security.Cryptography;


public class AES
{
    /// <summary>
    /// 加密成base64
    /// </summary>
    public static string EncryptBase64(string toEncrypt, string key)
    {
        var resultArray = ToUtf8Encrypt(toEncrypt, key);
        // Base64 keeps the ciphertext printable, and DecryptBase64 reverses it with
        // Convert.FromBase64String before decrypting.
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>
    /// 字符串转换为 utf8编码后再加密
    /// </summary>
    public static byte[] ToUtf8Encrypt(string toEncrypt, string key)
    {
        var toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);//得到需要加密的字符串
        return Encrypt(toEncryptArray, key);
    }

    /// <summary>
    /// 解密为字符串
    /// </summary>
    public static string DecryptToString(byte[] toDecrypt, string key)
    {
        // Checked before calling Decrypt because Decrypt returns null for an empty array, and
        // GetString would throw on that null.
        if (toDecrypt.Length == 0)
            return string.Empty;
        return UTF8Encoding.UTF8.GetString(Decrypt(toDecrypt, key));
    }

    /// <summary>  
    /// AES加密
    /// </summary> 
    /// <param name="toEncryptArray">要加密的字节数组</param>    
    /// <param name="key">密钥，长度16字节</param>  
    /// <returns>加密后的字节数组</returns>  
    public static byte[] Encrypt(byte[] toEncryptArray, string key)
    {
        // The key's UTF-8 byte count must be 16, 24 or 32, or the Key setter throws. For example,
        // 16 ASCII characters give 16 bytes and AES-128, while a single CJK character already
        // takes 3 bytes.
        var keyArray = UTF8Encoding.UTF8.GetBytes(key);
        var rDel = new RijndaelManaged();

        rDel.Key = keyArray;
        // ECB uses no IV, so Decrypt needs nothing beyond the same key string to reverse this
        // output.
        rDel.Mode = CipherMode.ECB;
        // PKCS7 always pads to a whole 16-byte block: 5 input bytes become 16, 16 become 32, and
        // an empty input still yields one 16-byte block.
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        return cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
    }

    /// <summary>  
    /// AES解密
    /// </summary> 
    /// <param name="toDecrypt">要解密的base64字符串</param>    
    /// <param name="key">密钥，长度16字节</param>  
    /// <returns>解密后的字符串</returns> 
    public static string DecryptBase64(string toDecrypt, string key)
    {
        if (toDecrypt.Length == 0)
            return string.Empty;

        var toDecryptArray = Convert.FromBase64String(toDecrypt);
        return UTF8Encoding.UTF8.GetString(Decrypt(toDecryptArray, key));
    }

    /// <summary>  
    /// AES解密
    /// </summary> 
    /// <param name="toDecryptArray">要解密的字节数组</param>    
    /// <param name="key">密钥，长度16字节</param>  
    public static byte[] Decrypt(byte[] toDecryptArray, string key)
    {
        // An empty array gives null rather than an empty array, so callers that decode the result
        // must handle null.
        if (toDecryptArray.Length == 0)
            return null;

        var keyArray = UTF8Encoding.UTF8.GetBytes(key);
        var rDel = new RijndaelManaged();

        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        // TransformFinalBlock throws CryptographicException when the padding doesn't check out, as
        // with a different key or a length that isn't a multiple of 16.
        return cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
    }

}
