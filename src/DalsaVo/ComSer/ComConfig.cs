using System.IO.Ports;
using DalsaVo.Log;

namespace DalsaVo.ComSer
{
    /// <summary>
    /// 串口配置类
    /// </summary>
    public class ComConfig
    {
        /// <summary>
        /// 发送字节为0时使用该值
        /// </summary>
        public byte sendBit { get ; set ; }
        /// <summary>
        /// 接收字节为0时使用该值
        /// </summary>
        public byte recBit { get ; set ; }
        /// <summary>
        /// 每帧数据的长度，按该值分包
        /// </summary>
        public int frameDataLength { get ; set ; }
        /// <summary>
        /// 数据包长度，使用该值判断接收结束
        /// </summary>
        public int DataLength { get ; set ; }
        /// <summary>
        /// 串口名
        /// </summary>
        public string comName { get ; set ; }
        /// <summary>
        /// 奇偶校验
        /// </summary>
        public Parity parity { get ; set ; }
        /// <summary>
        /// 波特率
        /// </summary>
        public int BaudRate { get ; set ; }
        /// <summary>
        /// 停止位
        /// </summary>
        public StopBits stopBit { get ; set ; }
        /// <summary>
        /// 数据位
        /// </summary>
        public int dataBits { get ; set ; }
    }
}
