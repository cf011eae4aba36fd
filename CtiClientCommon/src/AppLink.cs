using System;
using System.Drawing;

namespace CtiClientCommon
{
	/// <summary>
	/// Used to pass information on a custom app link to the loader.
	/// </summary>
	[Serializable()]
	public class AppLink
	{
		public string Path;
		public string Name;
		public Bitmap Icon;

		public AppLink ()
		{
			// A null Icon is the default, so callers must allow a link without an image.
			this.Icon = null;
			this.Name = string.Empty;
			this.Path = string.Empty;
		}
	}
}
