using DalsaVo.Log;

namespace DalsaVo.Network
{
    /// <summary>
    /// Response envelope. data is a string, so structured payloads must be serialized before being
    /// placed in it.
    /// </summary>
    public class AjaxJson
    {
        /// <summary>
        /// 响应是否成功
        /// </summary>
        public bool success { get; set; }
        /// <summary>
        /// 响应消息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 业务数据
        /// </summary>
        public string data { get; set; }
    }
}
