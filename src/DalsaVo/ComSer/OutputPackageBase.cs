using System;
using System.Runtime.CompilerServices;

namespace DalsaVo.ComSer
{
    /// <summary>
    /// Base for request frames. Subclasses build the bytes in generateFrameData and parse the reply
    /// in handleResult.
    /// </summary>
    public abstract class OutputPackageBase
    {
        private string _RequestDescription;

        public abstract string RequestName { get; }

        protected string RequestDescription { [MethodImpl(MethodImplOptions.NoInlining)]get { return _RequestDescription; } [MethodImpl(MethodImplOptions.NoInlining)]set { _RequestDescription = value; } }

        /// <summary>
        /// Falls back to RequestName when no description is set.
        /// </summary>
        public string ItemDescription { [MethodImpl(MethodImplOptions.NoInlining)] get { if (!string.IsNullOrWhiteSpace(RequestDescription)) return RequestDescription; else return RequestName; } }

        private byte _packageType;

        public byte PackageType { [MethodImpl(MethodImplOptions.NoInlining)]get { return _packageType; } [MethodImpl(MethodImplOptions.NoInlining)]protected set { _packageType = value; } }

        private byte[] _packageData;

        public byte[] PackageData { [MethodImpl(MethodImplOptions.NoInlining)] get { return _packageData; } [MethodImpl(MethodImplOptions.NoInlining)]protected set { _packageData = value; } }

        /// <summary>
        /// Milliseconds ComInstance waits for the reply.
        /// </summary>
        public virtual int packageTimeout { [MethodImpl(MethodImplOptions.NoInlining)] get { return 3000; } }

        protected bool havePackageData { [MethodImpl(MethodImplOptions.NoInlining)]get { if (this.PackageData != null && this.PackageData.Length > 0) return true; return false; } }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected uint ByteArrayToUIntTo(byte[] data, int startIndex)
        {
            // Reads four bytes big-endian: 00 00 01 02 gives 258. Out-of-range input and FF FF FF
            // FF both return 0, so 0 cannot tell them apart.
            if (data != null && data.Length > 3 && startIndex <= data.Length - 4)
            {
                UInt32 index = ((UInt32)data[startIndex] << 24) + ((UInt32)data[startIndex + 1] << 16) + ((UInt32)data[startIndex + 2] << 8) + data[startIndex + 3];
                if (index == 0xffffffff)
                    return 0;
                return index;
            }
            else
                return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual byte[] generateFrameData()
        {
            // A null frame is not written, but the sender still waits out the timeout.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected byte checkSum(byte[] data)
        {
            // Adds every byte except the last, wrapping at 256: F0 20 05 gives 0x10.
            byte sum = 0x00;
            for (int i = 0; i < data.Length - 1; i++)
            {
                sum += data[i];
            }
            return sum;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void handleResult(byte[] data)
        {

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void doHandleResut(byte[] data)
        {

        }

        public CmdAck ack { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] protected set; }

        public object resultData { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] protected set; }
    }

    public abstract class ResponsePackage
    {
        public abstract void handleResult(byte[] res);
    }
}
