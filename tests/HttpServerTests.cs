using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DalsaVo.Attributes;
using DalsaVo.Events;
using DalsaVo.HttpServer;
using Xunit;

namespace DalsaVo.Tests.Controllers
{
    [HttpControllerAttr(route = "echo;device/echo")]
    public class EchoController : IHttpCallback
    {
        public string hanleRequest(NameValueCollection headers, Dictionary<string, string> urlParam, string postbody)
        {
            return string.Format("{{\"k\":\"{0}\",\"body\":\"{1}\"}}", urlParam["k"], postbody);
        }
    }
}

namespace DalsaVo.Tests
{
    public class HttpServerTests
    {
        internal static int freePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static HttpWebResponse send(string url, string body = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.KeepAlive = false;
            request.Timeout = 3000;
            if (body != null)
            {
                request.Method = "POST";
                using (var writer = new StreamWriter(request.GetRequestStream()))
                    writer.Write(body);
            }
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                return (HttpWebResponse)ex.Response;
            }
        }

        private static string read(HttpWebResponse response)
        {
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        [Fact]
        public void RoutesRequestsToControllers()
        {
            string url = "http://127.0.0.1:" + freePort() + "/";
            var server = HttpServerManagement.Instance;
            Assert.True(server.init(url, typeof(HttpServerTests).Assembly.GetName().Name, "DalsaVo.Tests.Controllers"));

            var response = send(url + "echo?k=v1&x=2");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("application/json;charset=UTF8", response.ContentType);
            Assert.Equal("*", response.Headers["Access-Control-Allow-Origin"]);
            Assert.Equal("GET,POST,OPTIONS", response.Headers["Access-Control-Allow-Methods"]);
            Assert.Equal("{\"k\":\"v1\",\"body\":\"\"}", read(response));
            Assert.Equal("{\"k\":\"v2\",\"body\":\"data\"}", read(send(url + "device/echo?k=v2", "data")));
            Assert.Equal("{\"k\":\"中国\",\"body\":\"\"}", read(send(url + "echo?k=%E4%B8%AD%E5%9B%BD")));

            response = send(url + "unknown");
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.Equal("Resource was not found", read(response));

            server.stopListen();
            Assert.Equal("", read(send(url + "echo?k=v3")));
            server.startListen();
            Assert.Equal("{\"k\":\"v4\",\"body\":\"\"}", read(send(url + "echo?k=v4")));
            Assert.Equal("{\"k\":\"v5\",\"body\":\"\"}", read(send(url + "echo?k=v0&k=v5")));
        }

        [Fact]
        public void MsgEventReachesSubscribersUntilTheirTokenIsDisposed()
        {
            var msgEvent = new MsgEvent();
            var first = new List<string>();
            var second = new List<string>();
            var token = msgEvent.Subscribe(first.Add);
            msgEvent.Subscribe(second.Add);

            msgEvent.Publish("one");
            token.Dispose();
            msgEvent.Publish("two");

            Assert.Equal(new[] { "one" }, first);
            Assert.Equal(new[] { "one", "two" }, second);
        }
    }
}
