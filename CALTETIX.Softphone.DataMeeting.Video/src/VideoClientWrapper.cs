/*
 * Adapts an IVideoClientSettings object to IVideoSettings. Tos, CaptureDeviceGuid,
 * SenderNetworkDevice and SourcePort pass straight through to the wrapped object. The listen-port
 * bounds are instead kept in local fields and written together as one UshortRange ListenPort, and
 * only while the maximum is non-zero. Their getters return the cached fields, not the wrapped
 * object's ListenPort.
 */
using System;
using System.Net;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// IVideoClientSettingsのVideoControlからの呼び出し用ラップクラス
    /// </summary>
    class VideoClientWrapper : IVideoSettings
    {
        private IVideoClientSettings _iVideoClientSettings;
        private ushort _listenPortMin;
        private ushort _listenPortMax;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="iVideoClientSettings">IVideoClientSettingsの参照</param>
        public VideoClientWrapper(IVideoClientSettings iVideoClientSettings)
        {
            // The reference is kept and every pass-through property reads and writes it directly.
            _iVideoClientSettings = iVideoClientSettings;
        }

        /// <summary>
        /// TypeOfService
        /// </summary>
        public byte Tos
        {
            get { return _iVideoClientSettings.Tos; }
            set { _iVideoClientSettings.Tos = value; }
        }

        /// <summary>
        /// 送信デバイスのGUID
        /// </summary>
        public Guid CaptureDeviceGuid
        {
            get { return _iVideoClientSettings.CaptureDeviceGuid; }
            set { _iVideoClientSettings.CaptureDeviceGuid = value; }
        }

        /// <summary>
        /// 送信に使用するIPアドレス
        /// </summary>
        public System.Net.IPAddress SenderNetworkDevice
        {
            get { return _iVideoClientSettings.SenderNetworkDevice; }
            set { _iVideoClientSettings.SenderNetworkDevice = value; }
        }

        /// <summary>
        /// 送信に使用する送信元ポート
        /// </summary>
        public UshortRange SourcePort
        {
            get { return _iVideoClientSettings.SourcePort; }
            set { _iVideoClientSettings.SourcePort = value; }
        }

        /// <summary>
        /// 送受信に使用するポート範囲の上限
        /// </summary>
        public ushort ListenPortMax
        {
            set
            {
                _listenPortMax = value;
                // Example: ListenPortMin = 5000 with max still 0 pushes nothing; ListenPortMax =
                // 5010 then pushes UshortRange(5000, 5010). Setting the max back to 0 leaves the
                // last pushed range in place.
                if (_listenPortMax != 0)
                {
                    _iVideoClientSettings.ListenPort = new UshortRange(_listenPortMin, _listenPortMax);
                }
            }
            get { return _listenPortMax; }
        }

        /// <summary>
        /// 送受信に使用するポート範囲の下限
        /// </summary>
        public ushort ListenPortMin
        {
            set
            {
                _listenPortMin = value;
                // The check is on the stored maximum, not the new minimum, so a minimum set while
                // the max is 0 is held until a non-zero maximum arrives.
                if (_listenPortMax != 0)
                {
                    _iVideoClientSettings.ListenPort = new UshortRange(_listenPortMin, _listenPortMax);
                }
            }
            get { return _listenPortMin; }
        }
    }
}
