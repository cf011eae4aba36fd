namespace CALTETIX.Softphone.DataMeeting.Video.AVMiddleWrapper
{
    /// <summary>
    /// TransmissionMode and IPVersion are cast to integers and passed straight to the native
    /// Initialize calls, so their numbers must stay as they are.
    /// </summary>
    public class CALTETIXVideoStreamDefine
    {
        public enum TransmissionMode
        {
            UDP   = 1,
            HTTP = 2,   
        };

        /// <summary>
        /// \enum IPVersion
        /// \brief IPバージョンに係るパラメータ
        /// </summary>
        public enum IPVersion
        {
            /// <summary>
            /// The values equal the IP version numbers themselves, 4 and 6.
            /// </summary>
            IPV4 = 4,    /// \brief IP v4
            IPV6 = 6     /// \brief IP v6
        };


        /// <summary>
        /// \enum RenderType
        /// \brief レンダータイプのパラメータ
        /// </summary>
        public enum RenderType
        {
            Default = 1,	    /// \brief デフォルトのレンダラ(VR)
            VR      = 2,	    /// \brief VirtualRenderer
            VMR7    = 3,	    /// \brief Renderless mode
            VMR9    = 4			/// \brief VideoMixingRenderer9, EVR
        };

        /// <summary>
        /// \enum SendErrorCode
        /// \brief CALTETIXVideoStreamSenderラッパで使用するエラー定数
        /// </summary>
        public enum SendErrorCode
        {
            /// <summary>
            /// 0 means success and failures are negative 32-bit codes. The wrappers return their
            /// own -1 when no native object exists, which is separate from these codes.
            /// </summary>
            OK = 0,							// 成功
            ADD_FILTER = -2130640638,				    // フィルタ追加の失敗    

            INIT_VR_WITH_MIRROR_MODE = -2130640636, 	// 映像反転対応初期化の失敗 

            RUN_GRAPH = -2130640631                 	// グラフ起動の失敗
        };

        public enum SendMessageErrorCode
        {
            // 転送先ポートを送信測と同じに設定した場合にイベント通知
            ERR_SOURCEPORT = -2130608105
        }

        /// <summary>
        /// \enum ReceiveErrorCode
        /// \brief CALTETIXVideoStreamReceiverラッパで使用するエラー定数
        /// </summary>
        public enum ReceiveErrorCode
        {
            OK = 0,
            /// <summary>
            /// Receiver codes lie in a different negative range from the sender's, so a code alone
            /// shows which side reported it.
            /// </summary>
            RUN_GRAPH = -2113797879				//グラフ起動の失敗
        };

        public enum ReceiveMessageErrorCode
        {
            ERR_LISTENPORT = -2113765347,	        // 受信ポート番号異常
        }
    }
}
