using System;

namespace DalsaVo.Attributes
{
    /// <summary>
    /// Marks an IHttpCallback class as the controller of its routes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class HttpControllerAttr : Attribute
    {
        /// <summary>
        /// 路由: one route, or several separated by ';'
        /// </summary>
        public string route { get; set; }
    }
}
