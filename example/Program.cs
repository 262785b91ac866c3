/*
 * Runs the DalsaVo HTTP server from a console. Main hands init the listening URL, this assembly's
 * name and the controllers' namespace, then parks the main thread while the server answers
 * requests. The one controller reads the text parameter and replies with JSON holding a success
 * flag and either the text's initials and pinyin or an error message.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Web.Script.Serialization;
using DalsaVo.Attributes;
using DalsaVo.Data;
using DalsaVo.HttpServer;

namespace DalsaVo.Example
{
    /// <summary>
    /// Serves the controllers of DalsaVo.Example.Controllers on the address given as the first
    /// argument, by default http://127.0.0.1:8080/, until it is stopped.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
            // A false result from init is the only failure handled here, and it ends the program
            // with exit code 1.
            if (!HttpServerManagement.Instance.init(url, typeof(Program).Assembly.GetName().Name, typeof(Controllers.PinYinController).Namespace))
            {
                Console.WriteLine("Could not listen on " + url);
                return 1;
            }
            Console.WriteLine("Listening on " + url + " (try " + url + "pinyin?text=中国); stop with Ctrl+C");
            // Blocks with no time limit so the process stays up; it ends only when stopped from
            // outside.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}

namespace DalsaVo.Example.Controllers
{
    /// <summary>
    /// pinyin?text=…: the text's lookup initials and its pinyin.
    /// </summary>
    [HttpControllerAttr(route = "pinyin")]
    public class PinYinController : IHttpCallback
    {
        public string hanleRequest(NameValueCollection headers, Dictionary<string, string> urlParam, string postbody)
        {
            var response = new JsonResponse();
            string text;
            // TryGetValue keeps a URL without text from throwing, and whitespace-only text counts
            // as missing.
            if (urlParam.TryGetValue("text", out text) && !string.IsNullOrWhiteSpace(text))
            {
                response.success = true;
                response.data = new { initials = ZJM.HZToPYSimple(text), pinyin = PinYinConverter.Get(text) };
            }
            else
            {
                response.success = false;
                response.msg = "The text parameter is missing or empty";
            }
            // The anonymous data object is serialized with its property names, initials and
            // pinyin, as the JSON keys.
            return new JavaScriptSerializer().Serialize(response);
        }
    }
}
