/*
 * Base for the request packages that ComInstance sends. Subclasses supply a name and the frame
 * bytes through generateFrameData, take the reply frame in handleResult, and may store ack and
 * resultData. Helpers read a big-endian 32-bit value and sum bytes into a checksum.
 */
using System;

namespace DalsaVo.ComSer
{
    public abstract class OutputPackageBase
    {
        private string _RequestDescription;

        public abstract string RequestName { get; }

        protected string RequestDescription { get { return _RequestDescription; } set { _RequestDescription = value; } }

        /// <summary>
        /// Falls back to RequestName when the description is null, empty or whitespace.
        /// </summary>
        public string ItemDescription { get { if (!string.IsNullOrWhiteSpace(RequestDescription)) return RequestDescription; else return RequestName; } }

        private byte _packageType;

        public byte PackageType { get { return _packageType; } protected set { _packageType = value; } }

        private byte[] _packageData;

        public byte[] PackageData { get { return _packageData; } protected set { _packageData = value; } }

        /// <summary>
        /// The timeout in milliseconds for SendReuqest's wait on a reply.
        /// </summary>
        public virtual int packageTimeout { get { return 3000; } }

        protected bool havePackageData { get { if (this.PackageData != null && this.PackageData.Length > 0) return true; return false; } }

        protected uint ByteArrayToUIntTo(byte[] data, int startIndex)
        {
            // Needs four bytes starting at startIndex; otherwise the result is 0.
            if (data != null && data.Length > 3 && startIndex <= data.Length - 4)
            {
                // Big-endian: the bytes 00 00 01 02 give 258.
                UInt32 value = ((UInt32)data[startIndex] << 24) + ((UInt32)data[startIndex + 1] << 16) + ((UInt32)data[startIndex + 2] << 8) + data[startIndex + 3];
                // All four bytes set to FF also give 0, the same as out-of-range input.
                if (value == UInt32.MaxValue)
                    return 0;
                return value;
            }
            else
                return 0;
        }

        public virtual byte[] generateFrameData()
        {
            // With this null default, SendReuqest writes nothing but still waits for the full
            // timeout.
            return null;
        }

        protected byte checkSum(byte[] data)
        {
            byte sum = 0x00;
            // Adds every byte except the last, wrapping at 256, so {0x80, 0x90, 0x05} gives 0x10.
            // An empty array gives 0.
            for (int i = 0; i < data.Length - 1; i++)
            {
                sum += data[i];
            }
            return sum;
        }
        public virtual void handleResult(byte[] data)
        {

        }
        protected virtual void doHandleResut(byte[] data)
        {

        }

        public CmdAck ack { get; protected set; }

        public object resultData { get; protected set; }
    }
}
