/*
 * Sends one synchronous HTTP request and returns the response body, read as UTF-8 text. For GET,
 * the data entries become a query string on the URL. For POST, the body is built in memory first,
 * either as JSON or as multipart form fields followed by an optional file part. Header entries are
 * copied onto the request. An HTTP error status still yields its body, while other network
 * failures are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Concurrent;
using LitJson;
using System.Security.Cryptography;
using System.IO;
using QCloud.CosApi.Util;
using System.Net;
using Newtonsoft.Json;
using UnityEngine;

namespace QCloud.CosApi.Common
{
    internal class Request
    {
        /// <summary>
        /// Reassigned on every SendRequest call and used only within that call.
        /// </summary>
        HttpWebRequest request;
        /// <summary>
        /// 请求对象
        /// </summary>
        public Request()
        {
        }

        /// <summary>
        /// 发送HTTP请求， 返回结果
        /// </summary>
        /// <param name="url">请求的URL</param>
        /// <param name="data">具体请求的字段</param>
        /// <param name="requestMethod">请求的方式 POST OR GET</param>
        /// <param name="header">请求的头部</param>
        /// <returns>返回结果字符串</returns>
        public string SendRequest(string url, ref Dictionary<string, object> data, HttpMethod requestMethod, ref Dictionary<string, string> header, int timeOut, string localPath = null, Int64 offset = -1, int sliceSize = 0)
        {
            try
            {
                // This is a process-wide ServicePointManager setting. Turning off the Expect:
                // 100-continue handshake makes POST bodies go out with the headers instead of
                // waiting for an interim 100 reply.
                System.Net.ServicePointManager.Expect100Continue = false;
                if (requestMethod == HttpMethod.Get)
                {
                    string queryString = string.Empty;
                    foreach (string key in data.Keys)
                    {
                        queryString += string.Format("{0}={1}&", key, WWW.EscapeURL(data[key].ToString()));
                    }
                    queryString = queryString.TrimEnd('&');
                    // Example: url "u" with a=1 and b="x y" becomes "u?a=1&b=x+y". A URL already
                    // ending in '?' gets '&' instead, and empty data still appends the bare
                    // separator.
                    url = url + (url.EndsWith("?") ? "&" : "?") + queryString;
                }

                request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.Accept = "*/*";
                request.KeepAlive = true;
                request.UserAgent = "cos-dotnet-sdk-v4.2";
                request.Timeout = timeOut;
                foreach (string key in header.Keys)
                {
                    // Content-Type is a restricted header that Headers.Add rejects with an
                    // exception, so it has to be set through the ContentType property.
                    if (key == "Content-Type")
                    {
                        request.ContentType = header[key];
                    }
                    else
                    {
                        request.Headers.Add(key, header[key]);
                    }
                }

                if (requestMethod == HttpMethod.Post)
                {
                    // The enum name is upper-cased, so Post becomes "POST"; GET keeps the
                    // request's default method.
                    request.Method = requestMethod.ToString().ToUpper();
                    MemoryStream memStream = new MemoryStream();
                    // JSON mode serializes the whole dictionary with Newtonsoft.Json and ignores
                    // localPath, offset and sliceSize.
                    if (header.ContainsKey("Content-Type") && header["Content-Type"] == "application/json")
                    {
                        string content = JsonConvert.SerializeObject(data);
                        byte[] bytes1 = Encoding.GetEncoding("utf-8").GetBytes(content.ToString());
                        memStream.Write(bytes1, 0, bytes1.Length);
                    }
                    else
                    {
                        // The boundary is the current tick count in hex. The multipart ContentType
                        // set here replaces any Content-Type copied from the header dictionary.
                        string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");
                        byte[] beginBoundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
                        byte[] endBoundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                        request.ContentType = "multipart/form-data; boundary=" + boundary;

                        StringBuilder formValue = new StringBuilder();
                        foreach (string key in data.Keys)
                        {
                            // Each field is preceded by CRLF, "--", the boundary and CRLF. Its
                            // value needs no trailing CRLF, because the next boundary begins with
                            // one.
                            formValue.Append("\r\n--" + boundary + "\r\n");
                            formValue.Append("Content-Disposition: form-data; name=\"" + key + "\"\r\n\r\n");
                            formValue.Append(data[key].ToString());
                        }

                        byte[] bytes1 = Encoding.GetEncoding("utf-8").GetBytes(formValue.ToString());
                        memStream.Write(bytes1, 0, bytes1.Length);

                        if (localPath != null)
                        {
                            memStream.Write(beginBoundary, 0, beginBoundary.Length);

                            FileInfo fi = new FileInfo(localPath);
                            FileStream fileStream = new FileStream(localPath, FileMode.Open, FileAccess.Read);
                            string head1 = string.Format("Content-Disposition: form-data; name=\"fileContent\"; filename=\"{0}\"\r\nContent-Type: application/octet-stream\r\n\r\n", fi.Name);
                            byte[] head1Bytes = Encoding.UTF8.GetBytes(head1);
                            memStream.Write(head1Bytes, 0, head1Bytes.Length);

                            // An offset of -1 copies the whole file in 1024-byte chunks; any other
                            // offset sends one slice of at most sliceSize bytes. For example,
                            // offset 2048 with sliceSize 1024 on a 2500-byte file reads 452 bytes,
                            // and only those are written.
                            if (offset == -1)
                            {
                                byte[] buffer = new byte[1024];
                                int bytesRead;
                                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                                {
                                    memStream.Write(buffer, 0, bytesRead);
                                }
                            }
                            else
                            {
                                byte[] buffer = new byte[sliceSize];
                                fileStream.Seek(offset, SeekOrigin.Begin);
                                int length = fileStream.Read(buffer, 0, buffer.Length);
                                memStream.Write(buffer, 0, length);
                            }

                            fileStream.Close();
                        }
                        memStream.Write(endBoundary, 0, endBoundary.Length);
                    }
                    
                    // ContentLength has to be set before GetRequestStream is called; this works
                    // because the entire body is already in memory.
                    request.ContentLength = memStream.Length;

                    Stream requestStream = request.GetRequestStream();
                    memStream.Position = 0;
                    byte[] tempBuffer = new byte[memStream.Length];
                    memStream.Read(tempBuffer, 0, tempBuffer.Length);
                    memStream.Close();
                    requestStream.Write(tempBuffer, 0, tempBuffer.Length);
                    requestStream.Close();
                }


                WebResponse response = request.GetResponse();
                using (Stream stream = response.GetResponseStream())
                {
                    StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                    return sr.ReadToEnd();
                }
            }
            catch (System.Net.WebException webEx)
            {
                // ProtocolError means the server answered with a non-success status, and its body
                // is returned like a normal result, so callers must inspect the content. Timeouts,
                // name-resolution failures and connection failures are rethrown instead.
                if (webEx.Status == WebExceptionStatus.ProtocolError)
                {
                    using (Stream stream = webEx.Response.GetResponseStream())
                    {
                        StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                        return sr.ReadToEnd();
                    }
                }
                else
                {
                    throw webEx;
                }                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
