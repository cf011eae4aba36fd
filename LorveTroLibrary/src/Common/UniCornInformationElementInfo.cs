using System;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// Unicorn信息单元
    /// </summary>
    public class UniCornInformationElementInfo
    {
        /// <summary>
        /// 元素ID
        /// </summary>
        public Byte ElementID;

        /// <summary>
        /// 元素长度
        /// </summary>
        public UInt32 SizeOfIE;

        /// <summary>
        /// 内容
        /// </summary>
        public Byte[] content;
    }
}
