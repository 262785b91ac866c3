using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DalsaVo.Network;
using Xunit;

namespace DalsaVo.Tests
{
    public class FtpServiceTests
    {
        [Fact]
        public void DownloadsOverFtp()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var image = new byte[3000];
            new Random(7).NextBytes(image);
            File.WriteAllBytes(Path.Combine(folder, "face.jpg"), image);
            int port = HttpServerTests.freePort();
            var server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -d " + folder) { UseShellExecute = false, RedirectStandardError = true });
            try
            {
                for (int i = 0; i < 100 && !accepts(port); i++)
                    Thread.Sleep(100);
                string url = "ftp://127.0.0.1:" + port + "/";

                Assert.Equal(Convert.ToBase64String(image), FtpService.downloadImageFile(url + "face.jpg", "anonymous", "test@"));
                Assert.Equal("", FtpService.downloadImageFile(url + "missing.jpg", "anonymous", "test@"));
            }
            finally
            {
                server.Kill();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DownloadsOverHttp()
        {
            string url = "http://127.0.0.1:" + HttpServerTests.freePort() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                listener.BeginGetContext(ar =>
                {
                    var context = listener.EndGetContext(ar);
                    byte[] text = Encoding.UTF8.GetBytes("card list");
                    context.Response.OutputStream.Write(text, 0, text.Length);
                    context.Response.Close();
                }, null);

                Assert.Equal("card list", FtpService.downloadImageFile(url + "cards.txt"));
            }
        }

        private static bool accepts(int port)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
