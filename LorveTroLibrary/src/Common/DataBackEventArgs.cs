/*
 * Event payload that carries a result code, a reason code and an untyped data object back to
 * listeners, optionally with a second attached object. All values are fixed at construction and
 * exposed read-only.
 */
using System;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// 消息返回监听
    /// </summary>
    public class DataBackEventArgs : EventArgs
    {
        /// <summary>
        /// Filled from a byte in both constructors, so it holds 0–255 even though it is exposed as
        /// int.
        /// </summary>
        private int resultCode;

        private byte reasonCode;

        private Object data;

        /// <summary>
        /// 携带附件数据
        /// </summary>
        private Object attachData;

        /// <summary>
        /// Leaves attachData null.
        /// </summary>
        public DataBackEventArgs(byte result, byte reason, Object data)
        {
            this.resultCode = result;
            this.reasonCode = reason;
            this.data = data;
        }

        public DataBackEventArgs(byte result, byte reason, Object data, Object attach)
        {
            this.resultCode = result;
            this.reasonCode = reason;
            this.data = data;
            this.attachData = attach;
        }

        public int ResultCode
        {
            get { return resultCode; }
        }

        public byte ReasonCode
        {
            get { return reasonCode; }
        }

        public Object Data
        {
            get { return data; }
        }

        public object AttachData
        {
            get { return attachData; }
        }
    }
}
