/*
 * Decoded form of one Unicorn message: header fields plus its information elements. IEList starts
 * empty rather than null, so elements can be added at once. NumberOfIE is a single byte, and this
 * class does not keep it in step with IEList.
 */
using System;
using System.Collections.Generic;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// Unicorn消息结构
    /// </summary>
    public class UniCornMessageInfo
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        public Byte MessageType;

        /// <summary>
        /// 总长度
        /// </summary>
        public Int32 TotalLength;

        /// <summary>
        /// 序列号
        /// </summary>
        public UInt32 SequenceID;

        public UInt32 RegistrationID;

        /// <summary>
        /// 携带的IE数
        /// </summary>
        public Byte NumberOfIE;

        /// <summary>
        /// 携带的IE列表
        /// </summary>
        public List<UniCornInformationElementInfo> IEList = new List<UniCornInformationElementInfo>();
    }
}
