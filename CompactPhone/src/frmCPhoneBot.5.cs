/*
 * Lets the form be dragged by its panels, picture box and body, and opens it from the closed panel
 * by double-click or Enter. Each left mouse-down sets m_mouseDown and hands the drag to Windows as
 * a title-bar drag. While that flag is set, form moves and mouse moves over the opened panel call
 * moveScreens. The panel and form mouse-up handlers shown clear the flag, except pnlBack_MouseUp,
 * which sets it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;

using TorvoTix.Directory;

namespace CompactPhone
{
	public partial class frmCPhoneBot : System.Windows.Forms.Form, CtiClientCommon.IVideoWindow
	{
		private delegate void ClipboardUpdateEvent(string clipText);
		
		private void pnlBack_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_mouseDown = true;
		}

		private void pnlBack_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.pnlOpened_MouseDown(sender, e);
		}

		private void pnlOpened_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_mouseDown = false;
		}

		private void pnlTop_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.pnlOpened_MouseDown(sender, e);
		}

		private void frmCPhoneBot_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// Enter only opens the bottom when it is closed; in any other state the key is
				// ignored.
				if (this.botState 
					== BottomStates.closed)
				{
					this.mnuOpen_Click(sender, e);
				}
			}
		}

		private void frmCPhoneBot_Move(object sender, System.EventArgs e)
		{
			// Move fires repeatedly during the system drag loop, so the flag limits moveScreens to
			// drags started by these handlers.
			if (m_mouseDown)
			{
				this.moveScreens();
			}
		}
		
		private void pnlClosed_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.mnuOpen_Click(sender, e);
		}

		private void pnlClosed_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Skipping the second click of a double-click leaves that click to
			// pnlClosed_MouseDoubleClick, which opens the form.
			if (e.Button == MouseButtons.Left
				&& e.Clicks != 2)
			{
				m_mouseDown = true; 
				// Capture must be released first so Windows can take the mouse; the 2 sent next is
				// the caption hit-test code, so the form moves as if its title bar were grabbed.
				ReleaseCapture(); 
				SendMessage(Handle, 
					WM_NCLBUTTONDOWN, 
					2, 
					0);
			}
		}

		private void pnlClosed_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void pnlClosed_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_mouseDown = false;
		}

		private void pnlOpened_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		
		}

		private void pnlOpened_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left
				&& e.Clicks != 2)
			{
				m_mouseDown = true; 
				ReleaseCapture(); 
				SendMessage(Handle, 
					WM_NCLBUTTONDOWN, 
					2, 
					0);
			}
		}

		private void pnlOpened_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_mouseDown)
			{
				this.moveScreens();
			}
		}

		private void pnlOpened_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void frmCPhoneBot_LocationChanged(object sender, System.EventArgs e)
		{
		}

		private void pbBottom_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void pbBottom_MouseHover(object sender, System.EventArgs e)
		{
		}

		private void frmCPhoneBot_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_mouseDown = false;
		}

		private void frmCPhoneBot_MouseHover(object sender, System.EventArgs e)
		{
		}

		private void frmCPhoneBot_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{ 
				m_mouseDown = true; 
				ReleaseCapture(); 
				SendMessage(Handle, 
					WM_NCLBUTTONDOWN, 
					2, 
					0);
			}	
		}

		/// <summary>
		/// Reuses the form's handler, so the picture box starts a drag the same way, with no
		/// double-click check.
		/// </summary>
		private void pbBottom_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.frmCPhoneBot_MouseDown(sender, e);
		}

		private void frmCPhoneBot_DoubleClick(object sender, EventArgs e)
		{
			
		}
	}
}
