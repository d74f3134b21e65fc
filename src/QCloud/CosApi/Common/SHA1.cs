/*
 * Hashes a file's contents with SHA-1 and returns the digest as 40 lowercase hex characters.
 * Double quotes are stripped from the path before it is opened. The file is opened with
 * FileShare.ReadWrite, so other handles may still be writing to it. Open and read failures surface
 * to the caller as exceptions.
 */
using System;
using System.Security.Cryptography;
using System.IO;

namespace QCloud.CosApi.Common
{
    internal class SHA1
    {
        public SHA1() { }
        /// <summary>
        /// 取文件SHA1
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>SHA1</returns>
        public static string GetFileSHA1(string filePath)
        {
            string strResult = string.Empty;
            string strHashData = string.Empty;

            byte[] arrbytHashValue;
            FileStream oFileStream = null;

            System.Security.Cryptography.SHA1CryptoServiceProvider Sha1Tool = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            try
            {
                oFileStream = new FileStream(filePath.Replace("\"", string.Empty), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                arrbytHashValue = Sha1Tool.ComputeHash(oFileStream);//计算指定Stream 对象的哈希值

                oFileStream.Close();

                //由以连字符分隔的十六进制数对组成的String，它表示 value 中的每个元素(如 "00-FF-2C-AD")
                strHashData = BitConverter.ToString(arrbytHashValue);

                //去除连接符"-"，得到我们想要的hash值 
                strHashData = strHashData.Replace("-", string.Empty);

                // Lowercasing completes the 40-character form of the 20-byte digest; for example,
                // 0A-FF ends up as 0aff.
                strResult = strHashData.ToLower();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return strResult;
        }
    }
}
