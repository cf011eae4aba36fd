/*
 * Draws a fixed-size inline image in the rich label. The image comes from a file, an
 * entry-assembly resource, or an index into the host InnerRichLabel's small or large ImageList.
 * Initialize picks the source from the XML node, CalculateLayout sets the bounds from the image
 * size plus padding, OnSizeChanged sets MaximumWidth in a similar way, and OnInternalPaint draws
 * at the top-left of the client rectangle. The host control must be an InnerRichLabel, because all
 * three of those methods cast to it.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	internal class ImgElement : BaseElement
	{
		private Image PImage;
		private string PResourceName;
		
		private int PLargeImageIndex = -1;
		private int PSmallImageIndex = -1;

		private string PImageFile = string.Empty;

		
		public ImgElement()
		{
			this.SizingMode = Draterio.Windows.Forms.EntryLib.v1.RichLabel.SizingMode.Fixed;
			this.BaseLineAdjust = true;			
		}
		
		public override void Initialize(XmlNode node)
		{
			base.Initialize (node);
			
			if(node.Attributes.Count > 0)
			{
				// Set lets only the first image attribute, in the node's attribute order, take
				// effect; for example, filename followed by largeimageindex loads the file and
				// ignores the index.
				bool Set = false;
				foreach(XmlAttribute attribute in node.Attributes)
				{
					switch(attribute.Name.ToLower())
					{
						case "largeimageindex":
							{
								if(!Set)
								{
									// int.Parse throws FormatException on non-numeric text, and
									// the exception propagates out of Initialize.
									this.PLargeImageIndex = int.Parse(attribute.Value);
									Set = true;
								}
							}
							break;

						case "smallimageindex":
							{
								if(!Set)
								{
									this.PSmallImageIndex = int.Parse(attribute.Value);
									Set = true;
								}
							}
							break;

						case "filename":
							{
								if(!Set)
								{
									this.ImageFile = attribute.Value;
									Set = true;
								}
							}
							break;

						case "resource":
							{
								if(!Set)
								{
									this.ResourceName = attribute.Value;
									Set = true;
								}
							}
							break;

					}
				}
			}		
		}
		
		public int LargeImageIndex
		{
			get
			{
				return this.PLargeImageIndex;
			}
			set
			{
				this.PLargeImageIndex = value;
			}
		}

		public int SmallImageIndex
		{
			get
			{
				return this.PSmallImageIndex;
			}
			set
			{
				this.PSmallImageIndex = value;
			}
		}
		
		public string ImageFile
		{
			get
			{
				return this.PImageFile;
			}
			set
			{
				if(this.PImageFile != value)
				{
					try
					{
						// The new image is loaded before the old one is disposed, so a failed load
						// leaves both the previous image and PImageFile unchanged.
						Image image = Image.FromFile(value);
						if(this.PImage != null)
						{
							this.PImage.Dispose();
						}
						this.PImage = image;
						this.PImageFile = value;
					}
					catch(Exception e)
					{
						throw e;
					}
				}
			}
		}

		public string ResourceName
		{
			get
			{
				return this.PResourceName;
			}
			set
			{
				if(this.PResourceName != value)
				{
					try
					{
						// Looks the name up among the entry assembly's manifest resources.
						// ImageFile and ResourceName share PImage, so setting either one replaces
						// the image loaded by the other.
						Image image = Image.FromStream(Assembly.GetEntryAssembly().GetManifestResourceStream(value));
						if(this.PImage != null)
						{
							this.PImage.Dispose();
						}
						this.PImage = image;
						this.PResourceName = value;
					}
					catch(Exception e)
					{
						throw e;
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(this.PImage != null)
				{
				    this.PImage.Dispose();
				}
			}

			base.Dispose (disposing);
		}
	
		public override void OnSizeChanged()
		{
			InnerRichLabel HostLabel = (InnerRichLabel)this.HostControl;

			// The last matching branch wins: a large index overrides a small index, which
			// overrides a loaded image. For example, with a 32-wide image, a 16-wide small list,
			// small index 0 and padding 2 and 3, MaximumWidth becomes 21.
			if(this.PImage != null)
			{
				this.MaximumWidth = this.PImage.Width;
			}

			if(this.PSmallImageIndex > -1 && HostLabel.SmallImageList != null)
			{
				this.MaximumWidth = HostLabel.SmallImageList.ImageSize.Width;
			}

			if(this.PLargeImageIndex > -1 && HostLabel.LargeImageList != null)
			{
				this.MaximumWidth = HostLabel.LargeImageList.ImageSize.Width;
			}
			
			this.MaximumWidth += this.Padding.Left + this.Padding.Right;
		}
		
		protected override void OnInternalPaint(Graphics g)
		{
			InnerRichLabel HostLabel = (InnerRichLabel)this.HostControl;
			Image image = null;
			Rectangle ar = this.ClientRectangle;

			if(HostLabel != null)
			{
				if(this.PImage != null)
				{	
					// Each applicable source is drawn at the same corner, so several sources
					// overlap, and padding is not added to the drawing position.
					g.DrawImage(this.PImage, ar.Left, ar.Top, this.PImage.Width, this.PImage.Height);
				}

				if(this.PSmallImageIndex > -1 && HostLabel.SmallImageList != null)
				{
					// Any failure while fetching or drawing the list image, such as an index past
					// the end of the list, is swallowed and that image is skipped; the using block
					// disposes the fetched image after drawing.
					try
					{
						using(image = HostLabel.SmallImageList.Images[this.PSmallImageIndex])
						{
							g.DrawImage(image, ar.Left, ar.Top);
						}
					}
					catch(Exception)
					{
					}
				}
	
				if(this.PLargeImageIndex > -1 && HostLabel.LargeImageList != null)
				{
					try
					{
						using(image = HostLabel.LargeImageList.Images[this.PLargeImageIndex])
						{
							g.DrawImage(image, ar.Left, ar.Top);
						}
					}
					catch(Exception)
					{
					}
				}
			}
		}

		protected internal override void CalculateLayout(Graphics g)
		{
			InnerRichLabel HostLabel = (InnerRichLabel)this.HostControl;

			//Find the image and get the size.
			if(this.PSmallImageIndex > -1 && HostLabel.SmallImageList != null && HostLabel.SmallImageList.Images.Count > 0)
			{
				if(this.PSmallImageIndex < HostLabel.SmallImageList.Images.Count)
				{
					SetBounds
						(
						0,
						0,
						HostLabel.SmallImageList.ImageSize.Width + this.Padding.Left + this.Padding.Right,
						HostLabel.SmallImageList.ImageSize.Height + this.Padding.Top + this.Padding.Bottom
						);
				}
			}

			if(this.PLargeImageIndex > -1 && HostLabel.LargeImageList != null && HostLabel.LargeImageList.Images.Count > 0)
			{
				if(this.PLargeImageIndex < HostLabel.LargeImageList.Images.Count)
				{
					SetBounds
						(
						0,
						0,
						HostLabel.LargeImageList.ImageSize.Width + this.Padding.Left + this.Padding.Right,
						HostLabel.LargeImageList.ImageSize.Height + this.Padding.Top + this.Padding.Bottom
						);
				}
			}

			if(this.PImage != null)
			{
				SetBounds(0, 0, this.PImage.Width + this.Padding.Left + this.Padding.Right, this.PImage.Height + this.Padding.Top + this.Padding.Bottom);
			}
		}
				
	}
}
