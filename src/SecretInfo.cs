using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Hashes and the play key used to sign requests and battle reports. Text is taken as UTF-8 and
/// hex digits are lower case.
/// </summary>
public static class SecretInfo
{
    /// <summary>
    /// 32 hex digits of the MD5 of the text.
    /// </summary>
    public static string ToMd5(string text)
    {
        using (MD5 md5 = MD5.Create())
        {
            return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }
    }

    /// <summary>
    /// Two hex digits per byte of the text, e.g. "ab" gives "6162".
    /// </summary>
    public static string StringToHexString(string text)
    {
        return ToHex(Encoding.UTF8.GetBytes(text));
    }

    /// <summary>
    /// Mixes the server's play secret with the given parts (timestamp, UID, PPID), so the secret is
    /// not kept in plain text in LocalDataMgr.PlayKey or in a saved report: the key is the parts
    /// joined by '_', then '_' and the secret's bytes XOR-ed with the MD5 of those joined parts,
    /// in hex. DecodeSecretKey gives the secret back from the key alone.
    /// </summary>
    public static string EncodeSecretKey(string secret, string[] parts)
    {
        string salt = string.Join("_", parts);
        return salt + "_" + ToHex(Mix(Encoding.UTF8.GetBytes(secret), salt));
    }

    /// <summary>
    /// The secret that EncodeSecretKey put into the key; an empty or malformed key gives "".
    /// </summary>
    public static string DecodeSecretKey(string key)
    {
        int split = string.IsNullOrEmpty(key) ? -1 : key.LastIndexOf('_');
        if (split < 0)
        {
            return string.Empty;
        }
        string hex = key.Substring(split + 1);
        if (hex.Length % 2 != 0)
        {
            return string.Empty;
        }
        byte[] bytes = new byte[hex.Length / 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            if (!byte.TryParse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out bytes[i]))
            {
                return string.Empty;
            }
        }
        return Encoding.UTF8.GetString(Mix(bytes, key.Substring(0, split)));
    }

    static byte[] Mix(byte[] data, string salt)
    {
        byte[] mask;
        using (MD5 md5 = MD5.Create())
        {
            mask = md5.ComputeHash(Encoding.UTF8.GetBytes(salt));
        }
        byte[] result = new byte[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            result[i] = (byte)(data[i] ^ mask[i % mask.Length]);
        }
        return result;
    }

    static string ToHex(byte[] bytes)
    {
        StringBuilder sb = new StringBuilder(bytes.Length * 2);
        for (int i = 0; i < bytes.Length; i++)
        {
            sb.Append(bytes[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
