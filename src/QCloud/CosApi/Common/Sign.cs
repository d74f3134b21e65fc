/*
 * Builds request signatures. A query-style plain text of app id, secret id, expiry, current Unix
 * seconds, a random number, file id and bucket is HMAC-SHA1 hashed with the secret key. The
 * 20-byte hash followed by the plain text is then Base64-encoded. The periodic overload passes an
 * empty file id, and SignatureOnce passes expiry 0 with a path-based file id.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using QCloud.CosApi.Util;

namespace QCloud.CosApi.Common
{
    public class Sign
    {
        /// <summary>
        /// 签名构造方法
        /// </summary>
        public Sign() { }

        /// <summary>
        /// 签名生成方法
        /// </summary>
        /// <param name="appId">账户APPID</param>
        /// <param name="secretId">项目SecretID</param>
        /// <param name="secretKey">项目key</param>
        /// <param name="expired">过期时间 Unix时间戳</param>
        /// <param name="fileId">fileId</param>
        /// <param name="bucketName">项目名称</param>
        /// <returns>Signature</returns>
        static string Signature(int appId, string secretId, string secretKey, long expired, string fileId, string bucketName)
        {
            // Only an exact empty string triggers this path, and callers then receive "-1" in
            // place of a signature.
            if (secretId == string.Empty || secretKey == string.Empty)
            {
                return "-1";
            }

            // ToUnixTime yields milliseconds, so integer division truncates the value to whole
            // seconds.
            long now = DateTime.Now.ToUnixTime() / 1000;

            Random r = new Random();
            // A fresh Random is created on each call and draws from 0 up to, but not including,
            // Int32.MaxValue.
            int rdm = r.Next(Int32.MaxValue);

            // Example: appId 10, secretId "s", expired 0, now 1000, rdm 5, empty fileId and bucket
            // "b" give "a=10&k=s&e=0&t=1000&r=5&f=&b=b", which is 30 bytes.
            string plainText = "a=" + appId + "&k=" + secretId + "&e=" + expired + "&t=" + now + "&r=" + rdm + "&f=" + fileId + "&b=" + bucketName;

            byte[] binary;
            using (HMACSHA1 alg = new HMACSHA1(Encoding.UTF8.GetBytes(secretKey)))
            {
                // 明文hash
                byte[] hash = alg.ComputeHash(Encoding.UTF8.GetBytes(plainText));
                // 明文原文走base64
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

                // 放入字节流
                byte[] bytes = new byte[hash.Length + plainTextBytes.Length];
                Array.Copy(hash, 0, bytes, 0, hash.Length);
                Array.Copy(plainTextBytes, 0, bytes, hash.Length, plainTextBytes.Length);
                // For the 30-byte example, 20 + 30 = 50 bytes encode to 68 Base64 characters.
                string signStr = Convert.ToBase64String(bytes);
                return signStr;
            }
        }

        
        /// <summary>
        /// 定期签名
        /// </summary>
        /// <param name="appId">账户APPID</param>
        /// <param name="secretId">项目SecretID</param>
        /// <param name="secretKey">项目Key</param>
        /// <param name="expired">过期时间(Unix)</param>
        /// <param name="bucketName">项目名称</param>
        /// <returns>签名字符串</returns>
        public static string Signature(int appId, string secretId, string secretKey, long expired, string bucketName)
        {
            return Signature(appId, secretId, secretKey, expired, string.Empty, bucketName);
        }

        /// <summary>
        /// 单次签名
        /// </summary>
        /// <param name="appId">账户APPID</param>
        /// <param name="secretId">项目SecretID</param>
        /// <param name="secretKey">项目Key</param>
        /// <param name="remotePath">远程路径</param>
        /// <param name="bucketName">项目名称</param>
        /// <returns>签名字符串</returns>
        public static string SignatureOnce(int appId, string secretId, string secretKey, string remotePath, string bucketName)
        {
            // Example: appId 10, bucket "b" and remotePath "/a b" give fileId "/10/b/a%20b".
            string fileId = "/" + appId + "/" + bucketName + HttpUtils.EncodeRemotePath(remotePath);
            return Signature(appId, secretId, secretKey, 0, fileId, bucketName);
        }
    }
}
