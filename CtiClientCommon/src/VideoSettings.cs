using System;
using System.Drawing;
using System.Windows.Forms;

namespace CtiClientCommon
{
    /// <summary>
    /// User selectable settings
    /// </summary>
    [Serializable]
    public class VideoSettings
    {
        /// <summary>
        /// The defaults set below match the designer starting values of the VideoPrefs spinners: 5
        /// frames per second and a bit rate of 90000.
        /// </summary>
        bool m_mirror;
        int m_frame;
        int m_bit;
        bool m_autoSend;
        bool m_voiceEnd;
        bool m_voiceStart;
        string m_device;

        /// <summary>
        /// VideoPrefs.Setup assigns FrameRate and BitRate to spinners that throw outside 1..30 and
        /// 28672..1048576, so keep defaults inside those ranges.
        /// </summary>
        public VideoSettings()
        {
            m_mirror = false;
            m_frame = 5;
            m_bit = 90000;
            m_autoSend = false;
            m_voiceEnd = true;
            m_voiceStart = true;
            // An empty name means no device is stored, and VideoPrefs.Setup then keeps its current
            // device selection.
            m_device = String.Empty;
        }
        /// <summary>
        /// Show self - don't echo self video from remote
        /// </summary>
        public bool MirrorSelf
        {
            get { return m_mirror; }
            set { m_mirror = value; }
        }

        /// <summary>
        /// Frames per second
        /// </summary>
        public int FrameRate
        {
            get { return m_frame; }
            set { m_frame = value; }
        }

        /// <summary>
        /// Target bit rate of generated video
        /// </summary>
        public int BitRate
        {
            get { return m_bit; }
            set { m_bit = value; }
        }

        /// <summary>
        /// Name of capturing device
        /// </summary>
        public string CaptureDevice
        {
            get { return m_device; }
            set { m_device = value; }
        }

        /// <summary>
        /// Autosend video state when voice session starts
        /// </summary>
        public bool AutoSend
        {
            get { return m_autoSend; }
            set { m_autoSend = value; }
        }
        /// <summary>
        /// Start sending video when voice session starts
        /// </summary>
        public bool VoiceSyncStart
        {
            get { return m_voiceStart; }
            set { m_voiceStart = value; }
        }
        /// <summary>
        /// End sending video when voice session ends
        /// </summary>
        public bool VoiceSyncEnd
        {
            get { return m_voiceEnd; }
            set { m_voiceEnd = value; }
        }

        /// <summary>
        /// Widens a combo box drop-down to fit its widest item. It never narrows below the current
        /// DropDownWidth.
        /// </summary>
        private void cb_DropDown(object sender,EventArgs e)
         {
         // Any failure is caught before the width is assigned, so the drop-down keeps its old
         // width.
         try
            {
            ComboBox senderComboBox = (ComboBox) sender;
            int width = senderComboBox.DropDownWidth;
            Graphics g = senderComboBox.CreateGraphics();
            Font font = senderComboBox.Font;

            // Room for a scrollbar is added only when the list holds more items than
            // MaxDropDownItems, because only then does a scrollbar appear.
            int vertScrollBarWidth=
                (senderComboBox.Items.Count >  senderComboBox.MaxDropDownItems) 
                ? System.Windows.Forms.SystemInformation.VerticalScrollBarWidth : 0;
                
            int newWidth;
            foreach (object s in senderComboBox.Items)    
            {
                // For example, text 180 px wide with a 17 px scrollbar needs 180 + 17 + 2 = 199
                // px.
                newWidth = (int)g.MeasureString(s.ToString(), font).Width
                    + vertScrollBarWidth + 2;
                if (width < newWidth)
                {
                    width = newWidth;
                }
            }
            senderComboBox.DropDownWidth = width;
            }
         catch (Exception)
            {
            }
        }

    }
}
