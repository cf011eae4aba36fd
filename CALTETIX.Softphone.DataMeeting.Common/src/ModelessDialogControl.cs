/*
 * Shows an ICommonDialog on its own STA background thread so the calling UI thread keeps running,
 * and reports an OK result on the thread that owns the given control. Show sets isShowDialog and
 * the worker clears it once dialog.Show returns, so a repeated Show activates the open dialog
 * rather than starting a second thread.
 */
using System;
using System.Threading;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	public class DialogClosedEventArgs : EventArgs
	{
		public ICommonDialog Dialog;
	}

	/// <summary>
	/// DialogControl の概要の説明です。
	/// </summary>
	public class ModelessDialogControl
	{
		//デリゲート宣言
		public event EventHandler<DialogClosedEventArgs> DialogClosed;
		private Thread showDialogThread = null;
		private System.Windows.Forms.Control control;
		private ICommonDialog dialog;
		private bool isShowDialog = false;
		
		public ModelessDialogControl(System.Windows.Forms.Control control, ICommonDialog dialog)
		{
			this.control = control;
			this.dialog = dialog;
		}

		/// <summary>
		/// ダイアログ表示要求
		/// </summary>
		public void Show()
		{
			if(dialog != null) {
				if(isShowDialog) {
					//既に表示ずみの場合
					dialog.Activate();
				}else {
					//表示スレッド起動
					showDialogThread = new Thread(new ThreadStart(ShowDialog));
					showDialogThread.IsBackground = true;
					showDialogThread.SetApartmentState(ApartmentState.STA);
					showDialogThread.Start();
					isShowDialog = true;
				}
			}
		}

		/// <summary>
		/// ダイアログ終了要求
		/// </summary>
		public void Close()
		{
			if(dialog != null) {
				dialog.Close();
			}
		}

		/// <summary>
		/// ダイアログを表示するスレッド
		/// </summary>
		private void ShowDialog()
		{
			System.Windows.Forms.DialogResult result = dialog.Show();

			if(result == System.Windows.Forms.DialogResult.OK) {
				//正常終了
				if(DialogClosed != null && control.IsHandleCreated) {
					DialogClosedEventArgs args = new DialogClosedEventArgs();
					args.Dialog = dialog;
					// BeginInvoke queues the event on the control's thread and returns at once;
					// nothing is raised when the control has no handle or the result is not OK.
					control.BeginInvoke(DialogClosed, this, args);
				}
			}

			isShowDialog = false;
		}
	}
}
