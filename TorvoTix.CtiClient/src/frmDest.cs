using System.Windows.Forms;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Small tool window that hosts the destination panels (dial, transfer, conference, park,
	/// page, forward, pickup...). CtiClient.SetupPanels fills it and sizes it to the panel shown.
	/// </summary>
	public class frmDest : Form
	{
		public frmDest()
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			MaximizeBox = false;
			MinimizeBox = false;
		}
	}
}
