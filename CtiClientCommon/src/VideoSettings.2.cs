/*
 * Holds serializable video options with defaults set in the constructor, exposed through plain
 * get/set properties. It also carries a ComboBox DropDown handler that widens a drop-down list to
 * fit its longest item text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CtiClientCommon
{
    /// <summary>
    /// Serialization copies the private fields below, not the properties, so renaming a field
    /// changes the serialized form.
    /// </summary>
    [Serializable]
    public class VideoSettings
    {
        private bool m_mirror;
        private int m_frame;
        private int m_bit;
        private bool m_autoSend;
        private bool m_voiceEnd;
        private bool m_voiceStart;
        private string m_device;
        /// <summary>
        /// Defaults: no mirroring, frame rate 5, bit rate 90000, no auto send, voice-synced start
        /// and end on, and an empty device name rather than null.
        /// </summary>
        public VideoSettings()
        {
            m_mirror = false;
            m_frame = 5;
            m_bit = 90000;
            m_autoSend = false;
            m_voiceEnd = true;
            m_voiceStart = true;
            m_device = string.Empty;
        }

        /// <summary>
        /// 视频镜像
        /// </summary>
        public bool MirrorSelf
        {
            get { return m_mirror; }
            set { m_mirror = value; }
        }

       /// <summary>
        /// 视频帧率
       /// </summary>
        public int FrameRate
        {
            get { return m_frame; }
            set { m_frame = value; }
        }

       /// <summary>
        /// 视频码率
       /// </summary>
        public int BitRate
        {
            get { return m_bit; }
            set { m_bit = value; }
        }

        /// <summary>
        /// 视频采集设备
        /// </summary>
        public string CaptureDevice
        {
            get { return m_device; }
            set { m_device = value; }
        }

        /// <summary>
        /// 是否自动视频接收
        /// </summary>
        public bool AutoSend
        {
            get { return m_autoSend; }
            set { m_autoSend = value; }
        }

        /// <summary>
        /// 是否语音时开启视频
        /// </summary>
        public bool VoiceSyncStart
        {
            get { return m_voiceStart; }
            set { m_voiceStart = value; }
        }

        /// <summary>
        /// 是否语音结束后关闭视频
        /// </summary>
        public bool VoiceSyncEnd
        {
            get { return m_voiceEnd; }
            set { m_voiceEnd = value; }
        }

        /// <summary>
        /// 解决ComboBox下拉框宽度的问题
        /// </summary>
        private void cb_DropDown(System.Object sender, System.EventArgs e)
        {
            // Any failure while measuring is swallowed, so the drop-down simply keeps its current
            // width.
            try
            {
                ComboBox box = (ComboBox)sender;
                // Starting from the current width means the list can only grow here, never shrink.
                int width = box.DropDownWidth;
                Graphics g = box.CreateGraphics();
                Font font = box.Font;
                // Scroll bar width counts only when the items exceed MaxDropDownItems, because
                // only then does the list show a vertical scroll bar.
                int vertScrollBarWidth = (box.Items.Count > box.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;

                int newWidth;
                foreach (object s in box.Items)
                {
                    // Example: text measuring 120.7 truncates to 120; with a 17-pixel scroll bar
                    // and the 2-pixel margin it needs 139.
                    newWidth = (int)g.MeasureString(s.ToString(), font).Width + vertScrollBarWidth + 2;
                    if (width < newWidth)
                    {
                        width = newWidth;
                    }
                }
                box.DropDownWidth = width;
            }
            catch (Exception)
            {
            }
        }
    }
}
