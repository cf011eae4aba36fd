using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Draterio.Windows.Forms.EntryLib.v1.Common {
	#region " DropDownContainer "

	/// <summary>
	/// Subclasses the owning form's window so its messages can be changed while a drop-down is
	/// open.
	/// </summary>
	internal class DropDownContainer : NativeWindow {

		[Flags()]
		private enum ExStyle : int {
			WS_EX_TOOLWINDOW = 0x00000080,
			//Creates a tool window; that is, a window intended to be used for 
			// floating toolbars. A tool window has a title bar that is 
			// shorter than a normal title bar, and the window title is drawn 
			// using a smaller font. A tool window does not appear in the 
			// taskbar or in the list of windows that appears when the user 
			// presses ALT+TAB. If a tool window has a system menu, its icon 
			// is not displayed on the title bar. However, you can display 
			// the system menu by right-clicking or by typing ALT+SPACE.

			WS_EX_LTRREADING = 0x00000000,
			// Text appears from left to right

			WS_EX_DLGMODALFRAME = 0x00000001,
			//Specifies a window that has a double border; optionally, you can 
			// create a window with this style by specifying the DLGFRAME 
			// static style and the WS_SYSMENU window style.
			

			WS_EX_LEFT = 0x00000000,
			//Specifies a window that has generic left-aligned properties. This 
			// is the default.

			WS_EX_NOPARENTNOTIFY = 0x00000004,
			// Requests that the child window, identified by the hWnd 
			// parameter, of this window not send the WM_PARENTNOTIFY 
			// message to this window. However, its children still receive the 
			// message. This style is designed for multiple-document interface 
			// (MDI) applications. For more information on the 
			// WM_PARENTNOTIFY message, see the topic WM_PARENTNOTIFY

			WS_EX_NOACTIVATE = 0x08000000
			// Window which is not to be made the 
			// foreground (active) window when the 
			// user clicks it or uses keyboard 
			// shortcuts to move to it. The shell 
			// does not move to or activate the 
			// window. The shell also ensures that 
			// the window is not raised to the top of 
			// its z-order (stacking order) except 
			// when the user explicitly requests 
			// that. For example, the taskbar does 
			// not raise a window with this style 
			// unless the user requests it by 
			// clicking the window's button on the 
			// taskbar. A program can still activate 
			// a window with this style (using the 
			// SetActiveWindow or SetForegroundWindow 
			// functions) without regard to whether 
			// the window is enabled.
		}

		

		[Flags()]
		private enum WSStyle: int {
			WS_POPUP = unchecked((int)0x80000000),
			WS_CLIPCHILDREN = 0x02000000,
			WS_CLIPSIBLINGS = 0x04000000,
			WS_BORDER = 0x00800000
		}

	
		/// <summary>
		/// WM_NCACTIVATE with a wParam of zero tells a window to draw its caption as inactive.
		/// </summary>
		const int WM_NCACTIVATE = 0x0086;
		const int WM_ENTERMENULOOP = 0x211;

		/// <summary>
		/// These system settings are read and changed around showing the popup, which turns menu
		/// animation off while it opens.
		/// </summary>
		const int SPI_GETMENUANIMATION = 0x1002;
		const int SPI_SETMENUANIMATION = 0x1003;

		[Flags()]
			private enum SetWindowPosFlag: int {
			SWP_NOMOVE = 0x0002,
			SWP_NOACTIVATE = 0x0010,
			SWP_HIDEWINDOW = 0x0080,
			SWP_FRAMECHANGED = 0x0020,
			SWP_SHOWWINDOW = 0x0040,
			SWP_NOSIZE = 0x0001,
			SWP_NOZORDER = 0x0004,
			SWP_NOSENDCHANGING =0x0400
		}
    
		[DllImport("user32.dll", EntryPoint="SetWindowPos")]
		private static extern int SetWindowPos(
			IntPtr hwnd, 
			IntPtr hWndInsertAfter,
			int x, 
			int y,
			int cx, 
			int cy,
			SetWindowPosFlag wFlags);
    
		[DllImport("user32.dll", EntryPoint="SendMessageA")]
		private static extern int SendMessage(
			IntPtr hwnd, 
			int wMsg,
			int wParam, 
			int lParam);
    
		[DllImport("user32.dll", EntryPoint="SetFocus")]
		private static extern int SetFocus(
			IntPtr hwnd);
    
		[DllImport("user32.dll", EntryPoint="SetParent")]
		private static extern IntPtr SetParent(
			IntPtr hWndChild, 
			IntPtr hWndNewParent);
    
		[DllImport("user32.dll", EntryPoint="SystemParametersInfoA")]
		private static extern int SystemParametersInfo(
			int uAction, 
			int uParam, 
			ref bool lpvParam, 
			int fuWinIni);
    
		[DllImport("user32.dll", EntryPoint="SystemParametersInfoA")]
		private static extern int SystemParametersInfo(
			int uAction, 
			int uParam, 
			bool lpvParam, 
			int fuWinIni);

		public event EventHandler DropDownClosed;

		private Form _parent;
		private PopupWindow _popup;

		private bool _IsOpened;
		private bool _UseShadow = true;
 


		public DropDownContainer(Form parent) : base() {
			_parent = parent;
			// Hooks the form's existing handle, so the form must already have a handle when this
			// object is built.
			AssignHandle(_parent.Handle);
		}

		public bool IsOpened {
			get{ 
				return  this._IsOpened; 
			}

			set{ 
				this._IsOpened = value;
			}
		}

		public bool UseShadow {
			get{ 
			return  this._UseShadow; 
			}

			set{ 
				this._UseShadow = value; 
			}
		}

		public void ShowDropDown(Control control, Point location) {

			// A location of exactly (0,0) is treated as "no location", so nothing opens there.
			if (control != null && location != Point.Empty) {
				_popup = new PopupWindow(this._UseShadow);
				//Attach ourself to PopupClosed event
				this._popup.PopupClosed += new EventHandler(Popup_Closed);
            
				// The location arrives in the form's client coordinates, but SetWindowPos on a
				// top-level popup needs screen coordinates.
				location = _parent.PointToScreen(location);
				SetWindowPos(
					_popup.Handle, 
					IntPtr.Zero,
					location.X, 
					location.Y, 
					0, 
					0, 
					SetWindowPosFlag.SWP_NOSIZE);
            
				// Setting the child resizes the popup to the child and moves the child into it, so
				// this must happen before Open shows the window.
				_popup.ChildControl = control;
				// Sends WM_ENTERMENULOOP to the owning form as though a menu were open, alongside
				// keeping the form's caption drawn as active.
				SendMessage(_parent.Handle, WM_ENTERMENULOOP, 1, 0);
            
				_popup.Open();
				this._IsOpened = true;
				this.PopUpAlreadyClosed = false;
			}
		}
    

		public void CloseDropDown() {
			if (_popup != null) {
				_popup.Close();
				// Called directly as well as through the PopupClosed event; PopUpAlreadyClosed
				// stops DropDownClosed from being raised twice.
				Popup_Closed(this, new EventArgs());
			}
		}

		protected override void WndProc(ref System.Windows.Forms.Message m) {
			//Handle WM_NCACTIVATE when dropdown is active
			//to simulate native ComboBox
			if (_popup != null) {
				// Forces wParam to 1 so the form keeps an active caption while focus sits in the
				// no-activate popup, the way a native combo box does.
				if (m.Msg == WM_NCACTIVATE && m.WParam == IntPtr.Zero) {
					m.WParam = (IntPtr)1;
				}
			}
        
			base.WndProc (ref m);
		}
    

		private void Popup_Closed(object sender, EventArgs e) {
			this._IsOpened = false;

			_popup = null;
			// PopUpAlreadyClosed is reset each time a drop-down opens, so DropDownClosed is raised
			// at most once per opening.
			if (DropDownClosed != null && !this.PopUpAlreadyClosed) {
				DropDownClosed(this, e);
				this.PopUpAlreadyClosed = true;
			}
		}


		#region " PopupWindow class "

		private class PopupWindow : NativeWindow {
        
			/// <summary>
			/// These are the system window class atoms for menus and dialogs; the menu class gives
			/// the drop shadow that UseShadow asks for.
			/// </summary>
			const string MENU_CLASS = "#32768";
			const string DLG_CLASS = "#32770";        

			public event EventHandler PopupClosed;
			private bool _started = false;
			private IntPtr _orgParent;
			private Control _ChildControl;

			public PopupWindow(bool useShadow) {
				CreateParams cp = new CreateParams();
				// NOACTIVATE and TOOLWINDOW keep the popup from taking activation from the form
				// and keep it off the taskbar.
				cp.ExStyle = (int)(ExStyle.WS_EX_NOPARENTNOTIFY | 
					ExStyle.WS_EX_TOOLWINDOW | 
					ExStyle.WS_EX_NOACTIVATE);
				cp.Style = (int)(WSStyle.WS_POPUP | WSStyle.WS_CLIPSIBLINGS | WSStyle.WS_CLIPCHILDREN);
				if (useShadow) {
					cp.ClassName = MENU_CLASS;
				}
				else {
					cp.ClassName = DLG_CLASS;
				}
				CreateHandle(cp);
			}
        

			public void Open() {
				// Stays false if the query fails, and then the animation setting is left
				// untouched.
				bool oldVal = false; 

				// Remeber old animation value.
				SystemParametersInfo(
					SPI_GETMENUANIMATION, 
					0,
					ref oldVal, 
					0);
        
				// Turn off animation effect. 
				if (oldVal) {
					// The last argument of 1 writes the setting to the user profile, so the global
					// setting really changes until it is restored below.
					SystemParametersInfo(
						SPI_SETMENUANIMATION, 
						0, 
						false,
						1);
				}

				SetWindowPos(
					Handle, 
					IntPtr.Zero, 
					0, 
					0, 
					0, 
					0,
					SetWindowPosFlag.SWP_NOMOVE |
					SetWindowPosFlag.SWP_SHOWWINDOW | 
					SetWindowPosFlag.SWP_NOSIZE);

				if (_ChildControl != null) {
					_ChildControl.Location = new Point(0, 0);
					_ChildControl.Show();
					// If this child control it's a listbox, we can focus it's InnerListBox so the user can use keys and 
					// apply filtering.
					if (_ChildControl is ELListBox)
						((ELListBox)_ChildControl).MyInnerListBox.Focus();
					else
						_ChildControl.Focus();
				}

				// Restore animation.
				if (oldVal) {
					SystemParametersInfo(
						SPI_SETMENUANIMATION, 
						0, 
						true, 
						1);
				}
			
				// Set only after the popup is shown; close handling and the cursor test in
				// ctl_Leave do nothing before this.
				_started = true;
			}


			public Control ChildControl {
				get { 
					return _ChildControl;
				}

				set {
					_ChildControl = value;
					if (value != null) {
						SetWindowPos(
							Handle, 
							IntPtr.Zero,
							0, 
							0, 
							_ChildControl.Width, 
							_ChildControl.Height, 
							SetWindowPosFlag.SWP_NOMOVE);
					
						// Keeps the original parent so the child can be handed back to it when the
						// popup closes.
						_orgParent = SetParent(_ChildControl.Handle, Handle);

						AttachHandler(_ChildControl);
					}
				}
			}

			
			private void AttachHandler(Control control) {
				// Hooks every nested control, because focus can leave from any of them and the
				// popup has to close.
				control.LostFocus += new EventHandler(ctl_Leave);
				control.KeyDown += new KeyEventHandler(ctl_KeyDown);
				foreach(Control c in control.Controls){
					AttachHandler(c);
				}
			}

			
			private bool DoWeHaveFocus(Control MyControl) {
				bool result = false;
				
				// First test: This control, we've the focus?
				if (MyControl.Focused) {
					return true;
				}else {
					// We don't have. Check any of this controls children have focus.
					// if any catch the focus, we'll set result to true.
					foreach (Control C in MyControl.Controls) {
						result = DoWeHaveFocus(C);
						if (result)
							break;
					}
				}
				
				return result;
			}


			private void ctl_Leave(object sender, EventArgs e) {
				if (!_ChildControl.HasChildren) {
					Close();
					return;
				}

				// This Close does not return, so the focus test below can run and call Close a
				// second time; the _started check makes that second call do nothing.
				if (!_ChildControl.Bounds.Contains(_ChildControl.PointToClient(Cursor.Position)) && _started) {
					Close();
				}

				if (!DoWeHaveFocus(_ChildControl)) {

					// First test if is a EL Calendar. If is not active in selection mode. we close.
					if (_ChildControl is ELCalendar) {
						// A calendar that is in selection mode keeps the popup open even after it
						// loses focus.
						if (((ELCalendar)_ChildControl).MyCalendarControl.SelectorActive) {
							return;
						}
					}

					Close();
				}
			}

			private void ctl_KeyDown(object sender, KeyEventArgs e) {
				if (e.KeyCode == Keys.Escape) {
					e.Handled = true;
					Close();
				}
			}

        
			public void Close() {
				OnPopupClosed();
			}
        
			protected virtual void OnPopupClosed() {
				if (_started) {
					// The child goes back to its original parent unless it is being disposed, so
					// it can be shown again later.
					if (_ChildControl != null && !_ChildControl.Disposing) {
						_ChildControl.Visible = false;
						SetParent(_ChildControl.Handle, _orgParent);
					}

					DestroyHandle();                
					// The event is raised with null arguments.
					if (PopupClosed != null)
						PopupClosed(this, null);
					_started = false;
				}
			}
        
			~PopupWindow(){
				_ChildControl = null;
			}
		}
		#endregion

		private bool PopUpAlreadyClosed = false;
	}
	#endregion
}
