/*
 * Fetches a remote file either over FTP, returning its bytes uuencoded as text, or over HTTP,
 * returning the response decoded as a string. downloadImageFile picks the path by URL prefix; the
 * two download helpers log failures and return null.
 */
using DalsaVo.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace DalsaVo.Network
{
    /// <summary>
    /// 使用FTP协议下载文件的帮助类
    /// </summary>
    public class FtpService
    {
        /// <summary>
        /// 下载ftp中的文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public static string downloadImageFile(string url, string username = "", string password = "")
        {
            // The test is case-sensitive, so only a lowercase "ftp:" takes the FTP branch; a null
            // url throws here.
            if (url.StartsWith("ftp:"))
            {
                byte[] filedata = FtpService.downloadfile(url, username, password);
                if (filedata != null)
                {
                    return EncodeAndDecode.uuencode(filedata);
                }
            }
            else
            {
                return FtpService.downloadfileByHttp(url);
            }
            // Reached only when the FTP download failed, so FTP failure yields an empty string
            // while HTTP failure yields null.
            return string.Empty;
        }



        /// <summary>
        /// 通过FTP下载文件
        /// </summary>
        /// <param name="to_uri"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public static byte[] downloadfile(string to_uri, string username, string password)
        {
            // Created outside the try, so a malformed URI throws to the caller instead of
            // returning null.
            FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create(to_uri);
            ftp.Method = WebRequestMethods.Ftp.DownloadFile;
            ftp.Credentials = new NetworkCredential(username, password);

            try
            {
                using (FtpWebResponse response = (FtpWebResponse)ftp.GetResponse())
                using (Stream responseStream = response.GetResponseStream())
                {
                    byte[] buffer = new Byte[1024];
                    List<byte> data = new List<byte>();
                    int read = 0;
                    // Each read returns at most 1024 bytes, and only the bytes actually read are
                    // copied, so a 2500-byte file ends as exactly 2500 bytes.
                    while ((read = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        byte[] temp = new byte[read];
                        Array.Copy(buffer, 0, temp, 0, read);
                        data.AddRange(temp);
                    }
                    return data.ToArray();
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(to_uri, ex);
                return null;
            }
        }


        /// <summary>
        /// 通过http协议下载文件
        /// </summary>
        /// <param name="to_uri"></param>
        public static string downloadfileByHttp(string to_uri)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // DownloadString decodes the body as text, so binary content is not preserved
                    // byte-for-byte.
                    return client.DownloadString(to_uri);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(to_uri, ex);
                return null;
            }
        }
    }
}
