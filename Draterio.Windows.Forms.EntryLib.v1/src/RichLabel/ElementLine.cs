/*
 * Records one laid-out line of the rich label: its running width, tallest element height, top
 * position and the elements on it, all filled in by Paragraph while it breaks content.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	using System;
	using System.Collections;

	internal class ElementLine : System.IDisposable
	{
		private int PLineWidth = 0;
		private int PLineHeight = 0;
		private int PLineTop = 0;
		private System.Collections.ArrayList PElements = new ArrayList();

		public ElementLine()
		{
			
		}

		public int LineWidth
		{
			get{ return PLineWidth; }
			set{ PLineWidth = value; }
		}

		public int LineHeight
		{
			get{ return PLineHeight; }
			set{ PLineHeight = value; }
		}

		public int LineTop
		{
			get{ return PLineTop; }
			set{ PLineTop = value;}
		}

		public System.Collections.ArrayList Elements
		{
			get{ return PElements;}
			set{ PElements = value;}
		}
		#region Finalizer and Dispose
		~ElementLine()
		{
			Dispose();
		}

		/// <summary>
		/// Clears the list without disposing the elements themselves; SuppressFinalize stops the
		/// finalizer from repeating this after an explicit call.
		/// </summary>
		public void Dispose()
		{
			System.GC.SuppressFinalize(this); 
			if(PElements != null)
			{
				PElements.Clear();
			}
		}
		#endregion
	}

}
