/*
 * Keeps one shared table from URL route strings to handler objects. registerRoute empties the
 * table, loads the named assembly and looks at each class whose namespace matches the given one,
 * ignoring case. For each class marked with HttpControllerAttr, it creates one instance and
 * registers that instance under each route in the attribute. getHandler only finds handlers after
 * registerRoute has run.
 */
using DalsaVo.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;

namespace DalsaVo.HttpServer
{
    class RouteManagement
    {
        public static readonly RouteManagement Instance = new RouteManagement();

        public Dictionary<string, IHttpCallback> routeMap
        {
            get;
            private set;
        }
        private RouteManagement()
        {
            routeMap = new Dictionary<string, IHttpCallback>();
        }

        /// <summary>
        /// 根据url获取相应的处理
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public IHttpCallback getHandler(string url)
        {
            // The lookup uses the dictionary's default case-sensitive comparer, so "/Api" and
            // "/api" are different keys; an unknown URL yields null, not an exception.
            if (routeMap.ContainsKey(url))
            {
                return routeMap[url];
            }
            return null;
        }

        /// <summary>
        /// 注册url处理
        /// </summary>
        public void registerRoute(string assembly,string nameSpace)
        {
            // Clearing first means each call replaces every earlier registration instead of adding
            // to it.
            routeMap.Clear();
            // 获取指定命名空间下的类型都进行注册
            var callbacks = Assembly.Load(assembly).GetTypes().Where(t => t.IsClass && string.Equals(t.Namespace, nameSpace, StringComparison.InvariantCultureIgnoreCase));
            callbacks.ToList().ForEach(x =>
             {
                 var attrs = x.GetCustomAttributes(typeof(HttpControllerAttr), false);
                 if (attrs != null && attrs.Length > 0)
                 {
                     HttpControllerAttr attr = (HttpControllerAttr)attrs[0];
                     // This check tests the whole unsplit attribute text, while the map's keys are
                     // the split pieces.
                     if (!routeMap.ContainsKey(attr.route))
                     {
                         //实例化控制器 
                         var obj = (IHttpCallback)Activator.CreateInstance(x);
                         if (obj != null)
                         {
                             // "a;;b" splits into "a", "", "b"; the empty piece is dropped below,
                             // so only "a" and "b" are registered.
                             var routes = attr.route.Split(new char[] { ';' });
                             foreach (var route in routes)
                             {
                                 // When two controllers claim the same route, the one registered
                                 // first keeps it. All routes of one controller share a single
                                 // instance.
                                 if (!string.IsNullOrWhiteSpace(route) && !routeMap.ContainsKey(route))
                                 {
                                     routeMap.Add(route, obj);
                                 }
                             }
                         }
                     }
                 }
             });
        }
    }
}
