/*
 * A serial-port request/response client. init copies settings onto the port, and Start opens it
 * and hooks DataReceived. SendReuqest writes a package's frame, then blocks until the receive
 * handler has given one frame of config.frameDataLength bytes to that package, or until the
 * package's timeout passes. Bytes that arrive across several DataReceived events collect in
 * tempData until a full frame is present, and anything past the frame is carried over.
 * CurrentRequest, tempData and _signal are shared between the sending thread and the port's event
 * thread.
 */
using System;
using System.Threading;
using System.IO.Ports;

namespace DalsaVo.ComSer
{
    public class ComInstance
    {
        /// <summary>
        /// Set by init; handleDataReceive reads frameDataLength from it, so init must run before
        /// any data arrives.
        /// </summary>
        ComConfig config;

        readonly object _lockCom = new object();

        protected SerialPort serPort = new SerialPort();

        /// <summary>
        /// Reset before each write and set by the receive handler once a frame reaches
        /// CurrentRequest; SendReuqest waits on it.
        /// </summary>
        protected ManualResetEvent _signal = new ManualResetEvent(false);


        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            private set { _isBusy = value; }
        }

        /// <summary>
        /// Counts the bytes kept in tempData from earlier events, either a partial frame or the
        /// overflow past a full one.
        /// </summary>
        int tempDataLenth = 0;
        byte[] tempData;

        protected OutputPackageBase CurrentRequest = null;

        public virtual void init(ComConfig config)
        {
            this.config = config;
            // The port is closed first because SerialPort does not allow PortName to change while
            // the port is open.
            if (serPort.IsOpen)
            {
                serPort.Close();
            }

            serPort.BaudRate = config.BaudRate;
            serPort.DataBits = config.dataBits;
            // Stop bits are always one, whatever the config holds.
            serPort.StopBits = StopBits.One;
            serPort.Parity = config.parity;
            serPort.PortName = config.comName;
        }

        /// <summary>
        /// 托管数据接收器
        /// </summary>
        /// <param name="sp"></param>
        public virtual void handleDataReceive(SerialPort sp)
        {
            int count = sp.BytesToRead;
            if (count > 0)
            {
                // The new buffer holds the carried bytes followed by the new ones. For example,
                // with a frame length of 8, 5 carried bytes and 6 new ones give 11 bytes: the
                // first 8 go to the request and 3 are carried.
                byte[] recBuff = new byte[count + tempDataLenth];

                if (tempDataLenth > 0 && tempData != null && tempData.Length > 0)
                {
                    Array.Copy(tempData, 0, recBuff, 0, tempDataLenth);
                }

                sp.Read(recBuff, tempDataLenth, count);

                if (recBuff.Length >= config.frameDataLength)
                {
                    if (CurrentRequest != null)
                    {
                        // Only the first frame is passed on; the extra bytes are kept for the next
                        // event.
                        if (recBuff.Length > config.frameDataLength)
                        {
                            byte[] currentRecData = new byte[config.frameDataLength];
                            Array.Copy(recBuff, 0, currentRecData, 0, config.frameDataLength);
                            CurrentRequest.handleResult(currentRecData);
                        }
                        else
                            CurrentRequest.handleResult(recBuff);

                        // Wakes SendReuqest, which is waiting on _signal.
                        _signal.Set();

                    }


                    // The overflow is carried even when no request is pending; in that case the
                    // frame bytes themselves are dropped.
                    tempDataLenth = recBuff.Length - config.frameDataLength;

                    // When exactly one frame arrived, tempDataLenth becomes 0. tempData keeps its
                    // old array, but the length check at the top stops it from being copied.
                    if (tempDataLenth > 0)
                    {
                        tempData = new byte[tempDataLenth];
                        Array.Copy(recBuff, config.frameDataLength, tempData, 0, tempDataLenth);
                    }
                }
                else
                {
                    // A short read is kept whole until enough bytes arrive to complete a frame.
                    tempDataLenth = recBuff.Length;
                    tempData = recBuff;
                }
            }
        }

        /// <summary>
        /// Runs on the port's event thread; exceptions are logged rather than passed back to the
        /// port.
        /// </summary>
        void serPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                SerialPort sp = (SerialPort)sender;

                if (sp != null)
                {
                    handleDataReceive(sp);

                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex.Message, ex);
            }

        }

        public bool IsOpen { get { return serPort.IsOpen; } }

        /// <summary>
        /// A failure to open is logged, not thrown, so callers learn the result only through
        /// IsOpen.
        /// </summary>
        protected void open()
        {

            try
            {
                if (!IsOpen)
                    serPort.Open();
            }
            catch (Exception ex)
            {
                Logger.Exception("串口打开失败！", ex);
            }
        }

        public virtual void Start()
        {
            // Closing before opening means the port reopens with whatever settings init last
            // applied.
            if (IsOpen)
                serPort.Close();
            open();


            if (IsOpen)
            {
                // Removing before adding leaves exactly one subscription even when Start is called
                // several times, because delegate removal matches by target and method.
                serPort.DataReceived -= new SerialDataReceivedEventHandler(serPort_DataReceived);
                serPort.DataReceived += new SerialDataReceivedEventHandler(serPort_DataReceived);
            }
        }
        public virtual void Stop()
        {
            // Only unhooks the handler; the port stays open.
            serPort.DataReceived -= new SerialDataReceivedEventHandler(serPort_DataReceived);
        }
        public virtual void SendReuqest(OutputPackageBase package)
        {
            if (package != null)
            {
                open();
                try
                {



                    // Reset before writing so that a Set left over from an earlier reply cannot
                    // end this wait early.
                    _signal.Reset();

                    byte[] inputData = package.generateFrameData();

                    Logger.Debug(string.Format("{0}请求样本数据: {2}{1}", package.RequestName, Environment.NewLine, BitConverter.ToString(inputData).Replace("-", " ")));

                    // The request is recorded and leftovers are cleared before the write, so the
                    // first bytes of the reply go to this package and are not mixed with stale
                    // data.
                    CurrentRequest = package;

                    tempData = null;
                    tempDataLenth = 0;

                    if (inputData != null && inputData.Length > 0)
                        serPort.Write(inputData, 0, inputData.Length);

                    // Blocks for up to packageTimeout milliseconds. The method ends the same way
                    // whether a reply came or not, and CurrentRequest stays set afterwards, so a
                    // late reply is still handed to this package.
                    _signal.WaitOne(package.packageTimeout, true);

                }
                catch (Exception ex)
                {
                    Logger.Exception("通讯发送异常!", ex);

                }
            }
        }

        public void Dispose()
        {
            if (serPort != null)
                serPort.Dispose();
        }


    }
}
