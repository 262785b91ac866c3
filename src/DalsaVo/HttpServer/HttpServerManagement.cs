/*
 * Runs an HTTP endpoint on HttpListener: init registers the URL prefixes and routes, starts the
 * listener and begins an accept loop in which each completed request re-arms the next accept and
 * queues the request to the thread pool. HandleRequest strips the path into a route key, parses
 * the query string into a dictionary, reads the body and passes headers, parameters and body to
 * the route's handler, whose text is written back as UTF-8 JSON with CORS headers. The isListening
 * flag, toggled by startListen and stopListen, is shared across pool threads; while it is false,
 * requests are accepted but closed unanswered.
 */
using DalsaVo.Log;
using DalsaVo.Network;
using DalsaVo.Text;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime;
using System.Text;
using System.Threading;

namespace DalsaVo.HttpServer
{
    public class HttpServerManagement
    {
        /// <summary>
        /// Single shared instance; the constructor is private, so every caller uses this one
        /// listener and flag.
        /// </summary>
        public static readonly HttpServerManagement Instance = new HttpServerManagement();

        HttpListener listener;

        /// <summary>
        /// The body runs after field initializers, so the flag starts true even though its
        /// declaration says false.
        /// </summary>
        private HttpServerManagement()
        {
            isListening = true;
        }

        /// <summary>
        /// 初始化监听
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool init(string url, string assembly, string nameSpace)
        {
            try
            {

                //**服务器监听初始化**//
                if (listener != null)
                {
                    try
                    {
                        // Closing any earlier listener lets init be called again to rebind to new
                        // prefixes.
                        listener.Close();
                    }
                    catch { }
                }
                listener = new HttpListener();

                string[] urls = url.Split(new char[] { ';' });
                foreach (string s in urls)
                {
                    if (string.IsNullOrWhiteSpace(s)) continue;
                    string http_url = s;
                    if (!http_url.EndsWith("/"))
                    {
                        http_url += "/";
                    }
                    listener.Prefixes.Add(http_url);
                }
                //增加路由分发，注册接口
                RouteManagement.Instance.registerRoute(assembly, nameSpace);
                //开启监听
                listener.Start();

                Logger.Info("start_server_success", url);

                // Starts the accept loop; any failure above returns false after logging instead of
                // throwing.
                listener.BeginGetContext(new AsyncCallback(onGetContext), null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                Logger.Error("start_server_failed", url);
                return false;
            }
            return true;

        }

        private void onGetContext(IAsyncResult ar)
        {
            try
            {
                // Re-arming before EndGetContext lets the next request be accepted while this one
                // is finished; once the listener is closed the call throws, the exception is
                // swallowed and the loop ends.
                listener.BeginGetContext(new AsyncCallback(onGetContext), null);
                var context = listener.EndGetContext(ar);

                // Handling runs on a pool thread so the accept callback returns quickly.
                ThreadPool.QueueUserWorkItem((s) => { HandleRequest(s); }, context);
            }
            catch { }
        }

        /// <summary>
        /// 控制请求暂停
        /// </summary>
        bool isListening = false;

        public void startListen()
        {
            isListening = true;
        }

        public void stopListen()
        {
            isListening = false;
        }

        public virtual void HandleRequest(object obj)
        {
            // When paused, the connection is closed with no body rather than left open.
            if (!isListening)
            {
                Logger.Debug("服务器并未监听状态，忽略请求");
                try
                {
                    ((HttpListenerContext)obj).Response.Close();
                }
                catch { }
                return;
            }
            var context = (HttpListenerContext)obj;
            try
            {
                //获取请求URL
                var rawurl = context.Request.RawUrl;
                Logger.Debug(string.Format("请求URL:{0},{1},{2}", rawurl, context.Request.HttpMethod, context.Request.ContentType));

                //以?分隔的也已k=v方式传回后台
                Dictionary<string, string> urlParam = new Dictionary<string, string>();

                if (!string.IsNullOrWhiteSpace(rawurl))
                {
                    //切割URL
                    if (rawurl.StartsWith("/"))
                    {
                        // The route key has no leading slash and no query: "/api/user?id=5&n=a"
                        // gives key "api/user", and the unescaped text "id=5&n=a" goes to
                        // RegexPlus.getKeyValueFromText to fill urlParam.
                        rawurl = rawurl.Substring(1);
                    }
                    if (rawurl.Contains("?"))
                    {
                        rawurl = rawurl.Substring(0, rawurl.IndexOf("?"));

                        RegexPlus.getKeyValueFromText(Uri.UnescapeDataString(context.Request.RawUrl.Substring(context.Request.RawUrl.IndexOf("?") + 1)), urlParam);
                    }

                    //获取URL路由回调
                    var webContent = RouteManagement.Instance.getHandler(rawurl);
                    if (webContent != null)
                    {
                        //获取请求的信息
                        using (var sw = new StreamReader(context.Request.InputStream))
                        {
                            // The whole body is read as a string before the handler runs; bodies
                            // of 1000 characters or more are logged only as a placeholder.
                            var postbody = sw.ReadToEnd();

                            if (!string.IsNullOrWhiteSpace(postbody))
                            {
                                if (postbody.Length < 1000)
                                    Logger.Debug(string.Format("收到请求内容:{0}", postbody));
                                else
                                    Logger.Debug(string.Format("收到请求内容:收到图片字符串"));
                            }

                            //这里取到headers，body，url参数直接传入处理
                            var content = webContent.hanleRequest(context.Request.Headers, urlParam, postbody);

                            //将响应返回
                            if (!string.IsNullOrWhiteSpace(content))
                            {
                                // Headers and status are set only for non-empty handler output;
                                // for empty output nothing is written and the response closes with
                                // the listener's default status.
                                context.Response.ContentType = "application/json;charset=UTF8";
                                context.Response.Headers.Add("Access-Control-Allow-Origin:*");
                                context.Response.Headers.Add("Access-Control-Allow-Headers:DNT,X-Mx-ReqToken,Keep-Alive,User-Agent,X-Requested-With,If-Modified-Since,Cache-Control,Content-Type,Authorization,Host");
                                context.Response.Headers.Add("Access-Control-Allow-Methods:GET,POST,OPTIONS");

                                Logger.Debug("返回数据:{0}", content);
                                var buffer = Encoding.UTF8.GetBytes(content);
                                context.Response.StatusCode = 200;
                                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                            }
                        }
                    }
                    else
                    {
                        //返回404 失败
                        context.Response.StatusCode = 404;
                        string notFoundContent = "Resource was not found";
                        var buffer = Encoding.UTF8.GetBytes(notFoundContent);
                        context.Response.OutputStream.Write(buffer, 0, buffer.Length);

                        if (!string.IsNullOrWhiteSpace(rawurl))
                            Logger.Error("404资源未找到", rawurl);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            try
            {
                // Kept in its own try after the main block so the response is closed even when
                // handling threw.
                context.Response.Close();
            }
            catch { }

        }
    }
}
