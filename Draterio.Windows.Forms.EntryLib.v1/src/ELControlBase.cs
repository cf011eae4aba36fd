/*
 * Gives the library's painted controls a common base: double-buffered user painting, repaints held
 * back while Initializing is set, membership in one ELStyleManager, and style load and save
 * through XML documents. Every LoadStyle overload goes through DeSerializeClass, which wraps the
 * property writes in BeginInit/EndInit. The setter refreshes therefore collapse into one repaint
 * after OnFinishingInitialization. Saving serializes the whole control into a new document and
 * writes it to the given target.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Root of the library's painted controls: refresh on style change, batched initialisation
	/// (ISupportInitialize), the style manager link and style load/save, as ELPanel does for itself.
	/// </summary>
	[ToolboxItem(false)]
	public class ELControlBase : BaseControl, IRefreshable, IXMLSerializable, IStyleManager, ISupportInitialize
	{
		/// <summary>
		/// Set by BeginInit and cleared by EndInit. It is a single flag, not a counter, so a nested
		/// BeginInit/EndInit pair ends the batch at the first EndInit.
		/// </summary>
		protected bool Initializing;

		private ELStyleManager PStyleManager = null;

		public ELControlBase()
		{
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>
		/// Repaints the control and its children unless a batch is open; EndInit calls this once to
		/// cover every refresh skipped meanwhile.
		/// </summary>
		public virtual void DoRefresh()
		{
			if (!Initializing)
			{
				this.Invalidate(true);
			}
		}

		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (!Initializing)
			{
				this.Invalidate(RefreshRactangle, true);
			}
		}

		[Category("Style Manager")]
		[Description("Indicates the ELStyleManager who manages the style of this control/component.")]
		[DefaultValue(null)]
		public ELStyleManager StyleManager
		{
			get { return PStyleManager; }
			// Leaves the old manager before joining the new one, so the control is listed by at
			// most one of them; assigning the current manager again leaves and rejoins it.
			set
			{
				if (PStyleManager != null)
					PStyleManager.ExcludeClass(this);
				PStyleManager = value;
				if (PStyleManager != null)
					PStyleManager.IncludeClass(this);
			}
		}

		/// <summary>
		/// Errors while reading or applying are caught and not rethrown, so a bad file changes only
		/// the properties applied before the failure.
		/// </summary>
		public void LoadStyle(string fileName)
		{
			try
			{
				System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
				MyXmlDocument.Load(fileName);
				DeSerializeClass(MyXmlDocument);
			}
			catch {}
		}

		public void LoadStyle(System.Xml.XmlReader xmlReader)
		{
			try
			{
				System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
				MyXmlDocument.Load(xmlReader);
				DeSerializeClass(MyXmlDocument);
			}
			catch {}
		}

		public void LoadStyle(System.IO.TextReader textReader)
		{
			try
			{
				System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
				MyXmlDocument.Load(textReader);
				DeSerializeClass(MyXmlDocument);
			}
			catch {}
		}

		public void LoadStyle(System.IO.Stream stream)
		{
			try
			{
				System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
				MyXmlDocument.Load(stream);
				DeSerializeClass(MyXmlDocument);
			}
			catch {}
		}

		/// <summary>
		/// Writes the whole-control form that DeSerializeClass reads back through its first branch;
		/// exceptions from saving reach the caller.
		/// </summary>
		public void SaveStyle(string fileName)
		{
			System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
			XmlSerializer.SerializeObjectToXml(this, MyXmlDocument, true);
			MyXmlDocument.Save(fileName);
		}

		public void SaveStyle(System.Xml.XmlWriter xmlWriter)
		{
			System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
			XmlSerializer.SerializeObjectToXml(this, MyXmlDocument, true);
			MyXmlDocument.Save(xmlWriter);
		}

		public void SaveStyle(System.IO.TextWriter textWriter)
		{
			System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
			XmlSerializer.SerializeObjectToXml(this, MyXmlDocument, true);
			MyXmlDocument.Save(textWriter);
		}

		public void SaveStyle(System.IO.Stream stream)
		{
			System.Xml.XmlDocument MyXmlDocument = new System.Xml.XmlDocument();
			XmlSerializer.SerializeObjectToXml(this, MyXmlDocument, true);
			MyXmlDocument.Save(stream);
		}

		/// <summary>Applies a saved style document: the whole-control form or a style-manager file.</summary>
		internal void DeSerializeClass(System.Xml.XmlDocument MyXmlDocument)
		{
			// The finally block closes the batch even when deserializing throws.
			BeginInit();
			try
			{
				if (MyXmlDocument.DocumentElement != null && MyXmlDocument.DocumentElement.Name == "EntryLibNetControlStyle"
					&& MyXmlDocument.SelectSingleNode("/EntryLibNetControlStyle/Class") == null)
				{
					XmlSerializer.DeSerializeObjectFromXML(this, MyXmlDocument);
				}
				else
				{
					// Otherwise the first Class element whose Type is this control's full type
					// name is applied, searched under EntryLibNetControlStyle and then under
					// Style; with no match nothing changes.
					System.Xml.XmlNodeList Nodes = MyXmlDocument.SelectNodes("/EntryLibNetControlStyle/Class[@Type='" + this.GetType().FullName + "']");
					if (Nodes.Count == 0)
						Nodes = MyXmlDocument.SelectNodes("/Style/Class[@Type='" + this.GetType().FullName + "']");
					if (Nodes.Count > 0)
						XmlSerializer.DeSerializeObjectFromXML(this, (System.Xml.XmlElement)Nodes[0]);
				}
			}
			finally
			{
				EndInit();
			}
		}

		/// <summary>Swaps Left and Right of a sign image position when RightToLeft is on.</summary>
		protected SignImagePositions RtlTranslateLeftRight(SignImagePositions align)
		{
			return RtlTranslateLeftRight((LeftRightAlignment)align) == LeftRightAlignment.Left ? SignImagePositions.Left : SignImagePositions.Right;
		}

		/// <summary>Called by EndInit once every property is set, before the single refresh.</summary>
		protected virtual void OnFinishingInitialization()
		{
		}

		public void BeginInit()
		{
			this.Initializing = true;
		}

		public void EndInit()
		{
			// Cleared before the hook and the refresh, since DoRefresh does nothing while
			// Initializing is set.
			this.Initializing = false;
			OnFinishingInitialization();
			DoRefresh();
		}
	}
}
