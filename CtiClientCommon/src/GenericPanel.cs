/*
 * A Windows Forms user control that keeps a client reference and two gradient colours, and watches
 * both its own size and its parent form's size. The constructor runs the designer setup, switches
 * on owner-drawn double-buffered painting, stores the client and subscribes to Load. The Load
 * handler then hooks the parent form's size changes. Exceptions from these handlers and from
 * Shutdown are logged through LogUtil rather than passed to the caller.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using TorvoTix.UdpEvent;

namespace CtiClientCommon
{
    public class GenericPanel : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Drawing.Color _GradientEndColor = Color.White;
        private System.Drawing.Color _GradientStartColor = Color.White;

        /// <summary>
        /// Kept internal, so other types in the same assembly can reach the client given to the
        /// constructor.
        /// </summary>
        internal ICtiClient m_client;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericPanel));
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this, "$this");
            this.DoubleBuffered = true;
            this.Name = "GenericPanel";
            this.SizeChanged += new System.EventHandler(this.GenericPanel_SizeChanged);
            this.ResumeLayout(false);
        }

        public GenericPanel(ICtiClient ctiApp)
        {       
            InitializeComponent();

            // Together these flags make the control paint everything itself, in one pass, into an
            // off-screen buffer; UpdateStyles applies them.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            m_client = ctiApp;

            this.Load += new EventHandler(GenericPanel_Load);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only stores the colour; setting it does not call Invalidate.
        /// </summary>
        public System.Drawing.Color GradientEnd
        {
            get
            {
                return _GradientEndColor;
            }
            set
            {
                _GradientEndColor = value;
            }
        }

        public System.Drawing.Color GradientStart
        {
            get
            {
                return _GradientStartColor;
            }
            set
            {
                _GradientStartColor = value;
            }
        }

        private void GenericPanel_Load(object sender, EventArgs e)
        {
            try
            {
                // If the control is not yet on a form, ParentForm is null and the exception is
                // logged, so the form's size changes are never observed.
                this.ParentForm.SizeChanged += new System.EventHandler(this.ParentForm_SizeChanged);
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("GenericPanel_Load: {0}", ex.Message);
            }
        }

        private void GenericPanel_SizeChanged(object sender, System.EventArgs e)
        {
            try
            {

                if (Height > 0 && this.Width > 0)
                {
                }
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("GenericPanel_SizeChanged: {0}", ex.Message);
            }
        }

        private void panel1_SizeChanged(object sender, EventArgs e)
        {
        }

        private void ParentForm_SizeChanged(object sender, System.EventArgs e)
        {
            try
            {
                if ((this.ParentForm != null))
                {
                    System.Windows.Forms.FormWindowState local = this.ParentForm.WindowState;
                }
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("GenericPanel.ParentForm_SizeChanged: {0}", ex.Message);
            }
        }

        public void Shutdown()
        {
            try
            {
                // Runs the Dispose override above, and any exception is logged instead of
                // rethrown.
                Dispose();
            }
            catch (Exception ex)
            {
                LogUtil.Log("GenericPanel.Shutdown: " + ex.Message);
            }
        }
    }
}
