using System.ComponentModel;
using System.Windows.Forms;
using System;
using System.Drawing;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
  public class ImageDropDownButton : ImageToggleButton
  {
    private ToolStripControlHost controlHost;
    private Control control;
    private ToolStripDropDown toolStripDropDown;
    private bool isOpened;
    int dropDownRightMargin = 10;

    public event EventHandler DropDownOpening;
    public event EventHandler DropDownOpened;
    public event ToolStripDropDownClosingEventHandler DropDownClosing;
    public event ToolStripDropDownClosedEventHandler DropDownClosed;


    #region Properties

    public int DropDownRightMargin
    {
      get { return dropDownRightMargin; }
      set { dropDownRightMargin = value; }
    }

    public Control Control
    {
      get { return control; }
      set { AddControl(value); }
    }

    #endregion

    public ImageDropDownButton()
    {
      InitializeComponent();
    }

    public void CloseDropDown()
    {
      toolStripDropDown.Close();
    }
    
    protected override void OnEnabledChanged(EventArgs e)
    {
      if (!Enabled)
      {
        CloseDropDown();
      }

      base.OnEnabledChanged(e);
    }

    protected override void OnClick(EventArgs e)
    {
      var mouseArgs = e as MouseEventArgs;
      if (mouseArgs != null)
      {
        if (mouseArgs.X >= Width - dropDownRightMargin)
        {
          if (isOpened)
          {
            toolStripDropDown.Close();
          }
          else
          {
            toolStripDropDown.Show(this, new Point(0, Height), ToolStripDropDownDirection.Default);
            Control.Focus();
          }
        }
        else
        {
          base.OnClick(e);
          toolStripDropDown.Close();
        }
      }
      else
      {
        base.OnClick(e);
      }
    }

    private void AddControl(Control control)
    {
      if (control == null)
      {
        return;
      }

      this.control = control;

      controlHost = new ToolStripControlHost(this.control);
      controlHost.AutoSize = false;
      controlHost.Size = control.Size;
      toolStripDropDown.Items.Add(controlHost);
    }

    private void InitializeComponent()
    {
      this.toolStripDropDown = new System.Windows.Forms.ToolStripDropDown();
      ((System.ComponentModel.ISupportInitialize)(this.buttonImage)).BeginInit();
      this.SuspendLayout();
      // 
      // toolStripDropDown
      // 
      this.toolStripDropDown.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
      this.toolStripDropDown.Name = "toolStripDropDown";
      this.toolStripDropDown.Size = new System.Drawing.Size(2, 4);
      this.toolStripDropDown.Opened += new System.EventHandler(this.toolStripDropDown_Opened);
      this.toolStripDropDown.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.toolStripDropDown_Closed);
      this.toolStripDropDown.Opening += new System.ComponentModel.CancelEventHandler(this.toolStripDropDown_Opening);
      this.toolStripDropDown.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.toolStripDropDown_Closing);
      // 
      // this
      // 
      this.FlatAppearance.BorderSize = 0;
      this.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
      this.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
      this.Controls.SetChildIndex(this.buttonImage, 0);
      ((System.ComponentModel.ISupportInitialize)(this.buttonImage)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private void toolStripDropDown_Opened(object sender, EventArgs e)
    {
      isOpened = true;

      if (DropDownOpened != null)
      {
        DropDownOpened(sender, e);
      }
    }

    private void toolStripDropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
      isOpened = false;

      if (DropDownClosed != null)
      {
        DropDownClosed(sender, e);
      }
    }

    private void toolStripDropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
    {
      if (DropDownClosing != null)
      {
        DropDownClosing(sender, e);
      }
    }

    private void toolStripDropDown_Opening(object sender, CancelEventArgs e)
    {
      if (DropDownOpening != null)
      {
        DropDownOpening(sender, e);
      }
    }
  }
}
