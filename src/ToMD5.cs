/*
 * Hashes a string with MD5 and returns the 16-byte digest as 32 lowercase hex characters. Null or
 * empty input is returned unchanged.
 */
using System.Security.Cryptography;

public class ToMD5
{
    /// <summary>
    /// md5加密
    /// </summary>
    public static string Encrypt(string strPwd)
    {
        if (string.IsNullOrEmpty(strPwd))
        {
            return strPwd;
        }
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] pwdBytes = System.Text.Encoding.Default.GetBytes(strPwd);
        byte[] md5Array = md5.ComputeHash(pwdBytes);
        md5.Clear();

        string md5Pdw = string.Empty;
        for (int i = 0; i < md5Array.Length; i++)
        {
            // PadLeft keeps each byte at two characters; for example, 0x0a becomes "0a" instead of
            // "a".
            md5Pdw += (md5Array[i].ToString("x").PadLeft(2, '0'));
        }
        return md5Pdw;
    }
}
