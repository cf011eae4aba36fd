using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;

namespace Localization
{
	/// <summary>
	/// Process-wide access to the string table that RPResourceManager loads from
	/// &lt;path&gt;\&lt;culture&gt;\&lt;name&gt;.xml (or .txt). Before Initialize, nothing is found and
	/// callers fall back to their own defaults.
	/// </summary>
	public static class Localizer
	{
		private static RPResourceManager manager = null;

		public static void Initialize(string name, string path)
		{
			manager = new RPResourceManager(name, path);
		}

		public static string GetString(string key)
		{
			return GetString(key, CultureInfo.CurrentUICulture);
		}

		/// <summary>
		/// The text for key in culture or its parents, or null when no table holds it.
		/// </summary>
		public static string GetString(string key, CultureInfo culture)
		{
			if (manager == null)
			{
				return null;
			}
			try
			{
				return manager.GetString(key, culture);
			}
			catch (MissingManifestResourceException)
			{
				return null;
			}
		}

		public static bool HasResource(string key)
		{
			return GetString(key) != null;
		}

		public static List<CultureInfo> MissingCultures()
		{
			return manager == null ? new List<CultureInfo>() : new List<CultureInfo>(manager.missingCultures);
		}

		/// <summary>
		/// Applies the "&lt;form type&gt;.Text" / ".Font" entries to the form and
		/// "&lt;form type&gt;.&lt;control&gt;.Text" / ".Font" to each named control, the keys CultureGen uses.
		/// </summary>
		public static void LocalizeForm(Form form)
		{
			if (manager == null)
			{
				return;
			}
			string prefix = form.GetType().FullName;
			Apply(form, prefix);
			Localize(form.Controls, prefix);
		}

		private static void Localize(Control.ControlCollection controls, string prefix)
		{
			foreach (Control c in controls)
			{
				if (!string.IsNullOrEmpty(c.Name))
				{
					Apply(c, prefix + "." + c.Name);
				}
				Localize(c.Controls, prefix);
			}
		}

		private static void Apply(Control c, string key)
		{
			string text = GetString(key + ".Text");
			if (text != null)
			{
				c.Text = text;
			}
			try
			{
				Font font = manager.GetObject(key + ".Font", CultureInfo.CurrentUICulture) as Font;
				if (font != null)
				{
					c.Font = font;
				}
			}
			catch (MissingManifestResourceException)
			{
			}
		}
	}
}
