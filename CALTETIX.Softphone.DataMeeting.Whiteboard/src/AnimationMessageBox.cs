/*
 * Shows a processing dialog, derived from ProcessingDialog, that stacks the inherited message
 * panel, an animation image, a cancel button and an optional hint panel from top to bottom.
 * Vertical positions are set once on load. The image and button are centred horizontally again on
 * load, on resize and whenever the message text changes. A cancel click disables the button and
 * posts the Canceled event through the message queue.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CALTETIX.Softphone.DataMeeting.Common;


namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	/// <summary>
	/// 処理中ダイアログクラス
	/// </summary>
	public partial class AnimationMessageBox : ProcessingDialog
	{
		/// <summary>
		/// キャンセルボタン押下イベント
		/// </summary>
		public event EventHandler Canceled;

		
		#region ■プロパティ

		/// <summary>
		/// キャンセルボタンを使用できるかどうかを示す値を取得または設定します。
		/// </summary>
		public bool CancelEnabled
		{
			get { return this.buttonCancel.Enabled; }
			set { this.buttonCancel.Enabled = value; }
		}

		/// <summary>
		/// キャンセルボタンを表示するかどうかを示す値を取得または設定します。
		/// </summary>
		public bool CancelVisible
		{
			get { return this.buttonCancel.Visible; }
			set 
			{ 
				this.buttonCancel.Visible = value;
				// Besides toggling Visible, the button is added to or removed from the form's
				// Controls, so a hidden button is no longer a child of the form.
				if (value)
					this.Controls.Add(this.buttonCancel);
				else
					this.Controls.Remove(this.buttonCancel);
			}
		}

		/// <summary>
		/// アニメーション
		/// </summary>
		public Image Animation
		{
			get { return this.pictureAnimation.Image; }
			set { this.pictureAnimation.Image = value; }
		}

		/// <summary>
		/// ヒント
		/// </summary>
		public string Hint
		{
			get { return this.labelHint.Text; }
			set 
			{ 
				this.labelHint.Text = value;
				// The label takes the size CaluculateTextSize measures for the new text and font,
				// and the hint panel, which has AutoSize set, follows it.
				this.labelHint.Size = this.CaluculateTextSize(value, this.labelHint.Font);
			}
		}

		/// <summary>
		/// ヒントパネルの表示状態
		/// </summary>
		public bool HintVisible
		{
			get { return this.panelHint.Visible; }
			set 
			{
				this.panelHint.Visible = value;
				if (value)
					this.Controls.Add(this.panelHint);
				else
					this.Controls.Remove(this.panelHint);
			}
		}

		#endregion


		#region ■コンストラクタ

		/// <summary>
		/// クラスを初期化します。
		/// </summary>
		public AnimationMessageBox()
		{
			this.InitializeComponent();

			// Replaces the designer's caption with the text from the message lookup.
			this.buttonCancel.Text = MessageUtil.GetMessageString("2_0_0_0 Cancel");
		}

		#endregion


		/// <summary>
		/// イベントハンドラ OnLoadイベントの代理
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			// Each control sits 4 pixels below the one placed before it, so the order matters. If
			// panel.Bottom is 50, the image's Top is 54, and with a 53-pixel image the button's
			// Top is 111.
			this.pictureAnimation.Top = panel.Bottom + 4;
			this.buttonCancel.Top = pictureAnimation.Bottom + 4;
			this.panelHint.Top = buttonCancel.Bottom + 4;

			base.OnLoad(e);
		}


		
		/// <summary>
		/// 「キャンセル」ボタンのClickイベントハンドラです。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// 「キャンセル」ボタンが一度押されたら、
			// 画面が閉じるまで、ボタンは使用できないものとする
			this.buttonCancel.Enabled = false;
			// BeginInvoke defers ExecuteCancel until this click handler returns. No code here
			// re-enables the button.
			this.BeginInvoke(new MethodInvoker(this.ExecuteCancel));
		}


		/// <summary>
		/// オブジェクトがロードされるときに、
		/// ダイアログの初期レイアウト設定を行います。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RegisteringMessageBox_Load(object sender, EventArgs e)
		{
			this.LayoutCancelButton();
		}
		
		
		/// <summary>
		/// オブジェクトのサイズが変更されたときに、
		/// ダイアログの各種レイアウト設定を行います。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RegisteringMessageBox_SizeChanged(object sender, EventArgs e)
		{
			this.LayoutCancelButton();
		}

		private void labelMessage_TextChanged(object sender, EventArgs e)
		{
			// Recentres the image and button after the message text changes.
			this.LayoutCancelButton();
		}



		/// <summary>
		/// 「キャンセル」ボタンの位置を調整します。
		/// </summary>
		private void LayoutCancelButton()
		{
			// Integer centring. For a Width of 250 and the 75-pixel button, Left is (250-75)/2 =
			// 87.
			this.pictureAnimation.Left = (this.Width - this.pictureAnimation.Width) / 2;
			this.buttonCancel.Left = (this.Width - this.buttonCancel.Width) / 2;
		}


		/// <summary>
		/// Canceledイベントを発生させます。
		/// </summary>
		private void ExecuteCancel()
		{
			// If there are no subscribers, the cancel does nothing.
			if (this.Canceled != null)
				this.Canceled(this, new System.EventArgs());
		}


	}
}
