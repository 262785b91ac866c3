using System.Collections.Generic;
using System.Collections.Specialized;

namespace DalsaVo.HttpServer
{
    /// <summary>
    /// A controller that answers the requests of its routes; RouteManagement finds it by its
    /// HttpControllerAttr.
    /// </summary>
    public interface IHttpCallback
    {
        /// <summary>
        /// 处理请求: the request's headers, the URL's k=v pairs and the body; the text returned is
        /// the reply, and an empty one sends none.
        /// </summary>
        string hanleRequest(NameValueCollection headers, Dictionary<string, string> urlParam, string postbody);
    }
}
