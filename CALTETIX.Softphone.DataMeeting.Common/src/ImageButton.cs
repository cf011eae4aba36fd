using System;
using System.Drawing;
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.Common
{
	/// <summary>
	/// A flat button drawn by one image per state (normal, focused, clicked, disabled, and the
	/// same four while selected). The image sits in a child picture box that covers the button, so
	/// tool tips are set on ToolTipControl and the box's mouse actions are handed to the button.
	/// </summary>
	public class ImageButton : Button
	{
		protected PictureBox buttonImage;

		private Image normalImage;
		private Image focusedImage;
		private Image clickedImage;
		private Image disabledImage;
		private Image selectedNormalImage;
		private Image selectedFocusedImage;
		private Image selectedClickedImage;
		private Image selectedDisabledImage;
		private bool selected;
		private bool textVisible = true;
		private bool useOnMouseFocus;
		private bool mouseOver;
		private bool mouseDown;
		private PrimaryStatus primaryStatus = PrimaryStatus.Normal;

		public event EventHandler SelectedChanged;

		public ImageButton()
		{
			this.buttonImage = new PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.buttonImage)).BeginInit();
			this.buttonImage.Dock = DockStyle.Fill;
			this.buttonImage.BackColor = Color.Transparent;
			this.buttonImage.SizeMode = PictureBoxSizeMode.CenterImage;
			this.buttonImage.MouseEnter += delegate { this.mouseOver = true; this.UpdateImage(); };
			this.buttonImage.MouseLeave += delegate { this.mouseOver = false; this.mouseDown = false; this.UpdateImage(); };
			this.buttonImage.MouseDown += delegate(object s, MouseEventArgs e) { this.mouseDown = true; this.UpdateImage(); this.OnMouseDown(e); };
			this.buttonImage.MouseUp += delegate(object s, MouseEventArgs e) { this.mouseDown = false; this.UpdateImage(); this.OnMouseUp(e); };
			this.buttonImage.MouseClick += delegate(object s, MouseEventArgs e) { if (this.Enabled) { this.Focus(); this.OnClick(e); } };
			this.buttonImage.Paint += new PaintEventHandler(this.buttonImage_Paint);
			this.Controls.Add(this.buttonImage);
			((System.ComponentModel.ISupportInitialize)(this.buttonImage)).EndInit();
			this.FlatStyle = FlatStyle.Flat;
		}

		public Image NormalImage { get { return normalImage; } set { normalImage = value; UpdateImage(); } }
		public Image FocusedImage { get { return focusedImage; } set { focusedImage = value; UpdateImage(); } }
		public Image ClickedImage { get { return clickedImage; } set { clickedImage = value; UpdateImage(); } }
		public Image DisabledImage { get { return disabledImage; } set { disabledImage = value; UpdateImage(); } }
		public Image SelectedNormalImage { get { return selectedNormalImage; } set { selectedNormalImage = value; UpdateImage(); } }
		public Image SelectedFocusedImage { get { return selectedFocusedImage; } set { selectedFocusedImage = value; UpdateImage(); } }
		public Image SelectedClickedImage { get { return selectedClickedImage; } set { selectedClickedImage = value; UpdateImage(); } }
		public Image SelectedDisabledImage { get { return selectedDisabledImage; } set { selectedDisabledImage = value; UpdateImage(); } }

		/// <summary>
		/// Which look wins while the button is both selected and focused: Selected keeps the
		/// selected image, Focused shows the focused one, Normal shows the selected-and-focused one.
		/// </summary>
		public PrimaryStatus PrimaryStatus { get { return primaryStatus; } set { primaryStatus = value; UpdateImage(); } }

		/// <summary>Whether the button's Text is drawn over its image.</summary>
		public bool TextVisible { get { return textVisible; } set { textVisible = value; buttonImage.Invalidate(); } }

		/// <summary>Whether the mouse resting on the button counts as focus.</summary>
		public bool UseOnMouseFocus { get { return useOnMouseFocus; } set { useOnMouseFocus = value; UpdateImage(); } }

		/// <summary>The control that covers the button, which therefore takes its tool tip.</summary>
		public Control ToolTipControl { get { return buttonImage; } }

		public bool Selected
		{
			get { return selected; }
			set
			{
				if (selected == value)
				{
					return;
				}
				selected = value;
				UpdateImage();
				OnSelectedChanged(EventArgs.Empty);
			}
		}

		protected virtual void OnSelectedChanged(EventArgs e)
		{
			if (SelectedChanged != null)
			{
				SelectedChanged(this, e);
			}
		}

		/// <summary>The image for the current state.</summary>
		public Image CurrentImage
		{
			get
			{
				bool focused = this.Focused || (useOnMouseFocus && mouseOver);
				if (!this.Enabled)
				{
					return selected ? selectedDisabledImage : disabledImage ?? normalImage;
				}
				if (mouseDown)
				{
					return selected ? selectedClickedImage : clickedImage;
				}
				if (selected && focused)
				{
					switch (primaryStatus)
					{
						case PrimaryStatus.Selected: return selectedNormalImage;
						case PrimaryStatus.Focused: return focusedImage;
						default: return selectedFocusedImage;
					}
				}
				if (focused)
				{
					return focusedImage;
				}
				return selected ? selectedNormalImage : normalImage;
			}
		}

		protected void UpdateImage()
		{
			if (buttonImage != null)
			{
				buttonImage.Image = CurrentImage;
			}
		}

		private void buttonImage_Paint(object sender, PaintEventArgs e)
		{
			if (textVisible && !string.IsNullOrEmpty(this.Text))
			{
				TextRenderer.DrawText(e.Graphics, this.Text, this.Font, buttonImage.ClientRectangle, this.ForeColor,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			buttonImage.Invalidate();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			UpdateImage();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			UpdateImage();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			UpdateImage();
		}
	}
}
