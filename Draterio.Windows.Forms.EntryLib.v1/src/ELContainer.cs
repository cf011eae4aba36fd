/*
 * Provides a container control whose RadioGroupValue reads and sets a value across the
 * ELRadioButton controls placed directly inside it. Reading returns the CheckedValue of the first
 * checked button. Setting checks the button whose CheckedValue equals the given value.
 */
using System;
using System.ComponentModel;
using ELDesign = Draterio.Windows.Forms.EntryLib.v1.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
namespace Draterio.Windows.Forms.EntryLib.v1
{
	
	[ToolboxItem(true)]
	[Designer(typeof(ELDesign.ELContainerDesigner))]
	[ToolboxBitmap(typeof(ELContainer), "ELContainer.ico")]
	[LicenseProvider(typeof(EntryLibLicenseProvider))]
	public class ELContainer: ELShapeControlBase
	{	
		#region Constructors
		public ELContainer()
		{
			// The license check runs only when the constructor is called from another assembly, so
			// instances created inside this library skip it.
			if (System.Reflection.Assembly.GetCallingAssembly() != typeof(ELContainer).Assembly)
			{
				EntryLibLicenseProvider.CheckLicense(typeof(ELContainer), this);
			}
			SetStyle(ControlStyles.ContainerControl, true);
			// With Selectable off, the container itself cannot receive focus.
			SetStyle(ControlStyles.Selectable, false);
		}
		#endregion
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true)]
		[DefaultValue(null)]
		[Description("Represents the value of the checked ELRadioButton control inside this container.")]
		[Browsable(false)]
		public object RadioGroupValue
		{
			get
			{
				object result = null;
				// Only direct children are scanned, so buttons nested in a further container are
				// not seen; returns null when no button is checked.
				foreach (System.Windows.Forms.Control c in this.Controls)
				{
					if (c is ELRadioButton && ((ELRadioButton)c).Checked)
					{
						result = ((ELRadioButton)c).CheckedValue;
						break;
					}
				}
				return result;
			}
			set
			{
				// Each checked button met before the match is unchecked, whether its CheckedValue
				// is null or just differs. A null value matches no button, so every checked child
				// ends up unchecked.
				foreach (System.Windows.Forms.Control c in this.Controls)
				{
					if (c is ELRadioButton)
					{
						if (((ELRadioButton)c).CheckedValue != null)
						{
							if (((ELRadioButton)c).CheckedValue.Equals(value))
							{
								((ELRadioButton)c).Checked = true;
								break;
							}
							else if (((ELRadioButton)c).Checked)
							{
								((ELRadioButton)c).Checked = false;
							}
						}
						else if (((ELRadioButton)c).Checked)
						{
							((ELRadioButton)c).Checked = false;
						}
					}
				}
			}
		}
	} // class ELContainer
} // namespace
