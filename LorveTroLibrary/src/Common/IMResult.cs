/*
 * Outcome record raised by the IMClient and IMServer events. Code is SUCCESS (0) or ERROR (1), Msg
 * holds an exception message on failure, and Info may carry the related message.
 */
using System;

namespace LorveTroLibrary.Common
{
    /// <summary>
	/// IM消息发送结果
	/// </summary>
    [Serializable]
    class IMResult
    {
		/// <summary>
		/// 成功码
		/// </summary>
        public const byte SUCCESS = 0;
		
		/// <summary>
		/// 失败码
		/// </summary>
        public const byte ERROR = 1;

        public byte Code { get; set;}

        public string Msg { get; set; }

        public string Id { get; set; }

        public string FromUser { get; set; }

        public string ToUser { get; set; }

        public IMMessage Info { get; set; }
    }
}
