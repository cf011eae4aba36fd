using System;
using System.ComponentModel;
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
    /// <summary>
    /// Represents the Style used to paint an EditBox in a given State
    /// </summary>
    /// 
    [System.SerializableAttribute()]
    [System.ComponentModel.TypeConverter(typeof(Draterio.Windows.Forms.EntryLib.v1.Common.EditBoxStateStyleConverter))]
    public class EditBoxStateStyle : IRefreshable, System.IDisposable 
    {
        #region Private Members

        /// <summary>
        /// The Border Color of the EditBox
        /// </summary>
        private System.Drawing.Color PBorderColor = System.Drawing.Color.Empty;

        /// <summary>
        /// The BackColor of the EditBox
        /// </summary>
        private System.Drawing.Color PBackColor = System.Drawing.Color.Empty;

        /// <summary>
        /// The ForeColor of the EditBox
        /// </summary>
        private System.Drawing.Color PForeColor = System.Drawing.Color.Empty;

        /// <summary>
        /// The Border Type of the EditBox
        /// </summary>
        private BorderTypes PBorderType;

        /// <summary>
        /// The Font of the EditBox
        /// </summary>
        private System.Drawing.Font PFont;

        /// <summary>
        /// While this is null, property changes are stored without triggering any repaint.
        /// </summary>
        internal IRefreshable Parent;

        #endregion

        #region Constructor

        public EditBoxStateStyle()
		{

		}

        #endregion

		#region IRefreshable Member

        /// <summary>
        /// Triggers a Refresh event in this EditBoxStateStyle
        /// </summary>
        public void DoRefresh() 
        {
		    // A state style that is not attached to anything ignores refresh requests.
		    if(Parent!=null) 
			    Parent.DoRefresh();
        }

        /// <summary>
        /// Triggers a Refresh event in this EditBoxStateStyle
        /// </summary>
        public void DoRefresh(Rectangle RefreshRactangle) 
        {
		    // Passes the rectangle up unchanged so that only that area is repainted.
		    if(Parent!=null) 
			    Parent.DoRefresh(RefreshRactangle);
		}
		#endregion
        #region IDisposable Members

        /// <summary>
        /// Performs aplication defined tasks for release, relased or resetting resources
        /// </summary>
        public void Dispose() 
        {
        }

        #endregion
 
        #region Public Properties

		/// <summary>
		/// Gets or sets the Border Type of the EditBox
        /// </summary>
        [DefaultValue(Draterio.Windows.Forms.EntryLib.v1.Common.BorderTypes.Empty), Description("Indicates the type of the Border to be drawn around the control.")]
        public BorderTypes BorderType
        {
            get 
            {
                return (PBorderType);
            }
            // The field starts at the enum's zero value.
            set 
            {
                PBorderType = value;
                DoRefresh();
            }
        }
		
        /// <summary>
        /// Gets or sets the Border Color of the EditBox
        /// </summary>
        [Description("Indicates the Color of the Border to be drawn.")]
        public Color BorderColor
        {
            get 
            {
                // Color.Empty is the default for all three colours, and only non-Empty values are
                // serialized.
                return (PBorderColor);
            }
            set 
            {
                PBorderColor = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Indicates that value has to be serialized
        /// </summary>
        /// <returns>True if borderColor is not the default value</returns>
        public bool ShouldSerializeBorderColor() 
        {
            // Color.Equals also compares how a colour was created. A colour built as ARGB 0,0,0,0
            // is therefore not equal to Color.Empty and is serialized.
            return !(PBorderColor.Equals(Color.Empty));
        }

        /// <summary>
        /// Resets the BorderColor to Empty 
        /// </summary>
        public void ResetBorderColor() 
        {
            BorderColor = Color.Empty;
        }
		
        /// <summary>
        /// Gets or sets the Font of the EditBox.
        /// </summary>
        [DefaultValue(null),Description("Indicates the Font of the EditBox.")]
        public Font Font 
        {
            // The default is null, as DefaultValue(null) declares, so no ShouldSerialize or Reset
            // pair is needed for this property.
            get 
            {
                return (PFont);
            }
            set 
            {
                PFont = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Gets or sets the ForeColor of the EditBox.
        /// </summary>
        [Description("Indicates the ForeColor of the EditBox.")]
        public Color ForeColor 
        {
            get 
            {
                return (PForeColor);
            }
            set 
            {
                PForeColor = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Indicates that value has to be serialized
        /// </summary>
        /// <returns>True if ForeColor is not the Default ForeColor</returns>
        public bool ShouldSerializeForeColor() 
        {
            // Same rule as the border colour: only a colour that is exactly Color.Empty is
            // omitted.
            return !(PForeColor.Equals(Color.Empty));
        }
		
        /// <summary>
        /// Resets the ForeColor to its default value 
        /// </summary>
        public void ResetForeColor() 
        {
            // Goes through the setter so that the parent is refreshed.
            ForeColor = Color.Empty;
        }
		
        /// <summary>
        /// Gets or sets the BackColor of the EditBox.
        /// </summary>
        [Description("Indicates the BackColor of the EditBox.")]
        public Color BackColor 
        {
            get 
            {
                return (PBackColor);
            }
            set 
            {
                PBackColor = value;
                DoRefresh();
            }
        }

        /// <summary>
        /// Indicates that value has to be serialized
        /// </summary>
        /// <returns>True if BackColor is not the Default BackColor</returns>
        public bool ShouldSerializeBackColor() 
        {
            return !(PBackColor.Equals(Color.Empty));
        }
		
        /// <summary>
        /// Resets the BackColor to its default value 
        /// </summary>
        public void ResetBackColor() 
        {
            // Goes through the setter so that the parent is refreshed.
            BackColor = Color.Empty;
        }




        #endregion
    }
}
