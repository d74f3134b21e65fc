/*
 * Contains two path helpers. EncodeRemotePath escapes each non-empty segment and rejoins the
 * segments with '/', always adding a leading '/' and keeping a trailing '/' when the input had
 * one; the input "/" is returned unchanged. StandardizationRemotePath turns a folder path into a
 * "/.../" form. It returns an empty string for null or empty input, for a "//" anywhere, and for a
 * segment containing a reserved character.
 */
using System;
using UnityEngine;

namespace QCloud.CosApi.Util
{
    public static class HttpUtils
    {
        static char[] reserveChar = new char[] { '/', '?', '*', ':', '|', '\\', '<', '>', '"' };

        /// <summary>
        /// URL编码
        /// </summary>
        /// <param name="remotePath"></param>
        /// <returns></returns>
        public static string EncodeRemotePath(string remotePath)
        {
            if (remotePath == "/") { return remotePath; }
            bool hasEnd = remotePath.EndsWith("/");
            string[] remotes = remotePath.Split('/');
            remotePath = string.Empty;
            foreach (string remote in remotes)
            {
                if (remote != string.Empty)
                {
                    if (remotePath != string.Empty) { remotePath += "/"; }
                    remotePath += WWW.EscapeURL(remote).Replace("+", "%20");
                }
            }
            remotePath = (remotePath.StartsWith("/") ? string.Empty : "/") + remotePath + (hasEnd ? "/" : string.Empty);
            return remotePath;
        }

        /// <summary>
        /// 标准化文件夹路径。如果为 ""、"/"则返回原路径，否则保证以"/"开始及以"/"结束
        /// </summary>
        /// <param name="remotePath">查询COS的目录名</param>
        /// <returns>COS目录</returns>
        public static string StandardizationRemotePath(string remotePath)
        {
            if (string.IsNullOrEmpty(remotePath))
            {
                return string.Empty;
            }

            // 当以相对路径形式调用时，开头补上'/'
            if (!remotePath.StartsWith("/"))
            {
                remotePath = "/" + remotePath;
            }
            if (!remotePath.EndsWith("/"))
            {
                remotePath += "/";
            }

            //长度大于 1 时（即不是 COS 的根目录）且存在非法字符，则返回 string.Empty
            int p1 = 1;
            // After the slashes are added, the path always ends with '/', so IndexOf always finds
            // one. For "/a/b/", the slices are "a" and "b", and the loop stops when p1 reaches 5.
            // For "/", the loop body never runs.
            while (p1 < remotePath.Length)
            {
                int p2 = remotePath.IndexOf('/', p1);
                if (p2 == p1) // 路径出现这种模式'//'，出错
                {
                    return string.Empty;
                }
                string slice = remotePath.Substring(p1, p2 - p1);
                // A segment such as "x:y" makes the whole result empty.
                if (slice.IndexOfAny(reserveChar) != -1)
                {
                    return string.Empty;
                }
                p1 = p2 + 1;
            }

            return remotePath;
        }
    }
}
