using System;
using System.ComponentModel;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Licence provider of the EntryLib controls (.NET component licensing). A program that uses
	/// the controls gets the run-time licence; design-time use gets none, since no design-time
	/// licence exists for this library.
	/// </summary>
	public class EntryLibLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (context != null && context.UsageMode == LicenseUsageMode.Runtime)
			{
				return new EntryLibLicense(type);
			}
			if (allowExceptions)
			{
				throw new LicenseException(type, instance, "No design-time licence of " + type.FullName + " is installed.");
			}
			return null;
		}

		/// <summary>Validates the licence of the control being created; throws LicenseException when refused.</summary>
		public static void CheckLicense(Type type, object instance)
		{
			License MyLicense = LicenseManager.Validate(type, instance);
			if (MyLicense != null)
			{
				MyLicense.Dispose();
			}
		}

		private class EntryLibLicense : License
		{
			private readonly string PKey;

			public EntryLibLicense(Type type)
			{
				PKey = type.FullName;
			}

			public override string LicenseKey
			{
				get { return PKey; }
			}

			public override void Dispose()
			{
			}
		}
	}
}
