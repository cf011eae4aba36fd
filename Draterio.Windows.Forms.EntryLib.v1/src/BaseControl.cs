/*
 * Defines an advanced-only base control on top of ScrollableControl. It re-declares four
 * appearance properties with designer attributes so they show in the Properties window under
 * chosen categories. Reads and writes pass unchanged to the inherited implementation.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1 
{
    /// <summary>
    /// EditorBrowsableState.Advanced keeps the class out of IntelliSense lists unless the editor is
    /// set to show advanced members.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class BaseControl : ScrollableControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The constructor only creates the component container. Everything else comes from
        /// ScrollableControl's own constructor.
        /// </summary>
        public BaseControl()
        {
            this.components = new System.ComponentModel.Container();
        }//======= End of Function =========================================================
        //-----------------------------------------------------------------------------------
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Category("Appearance")]
        [Browsable(true)]
        public override Color ForeColor
        {
            // The getter returns the inherited value. Only the attributes above differ from the
            // base property.
            get
            {
                return base.ForeColor;
            }
            // The setter assigns the base property, so the base class's change notification and
            // repaint still run.
            set
            {
                base.ForeColor = value;
            }
        }
        //-----------------------------------------------------------------------------------
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Category("Behavior")]
        [Browsable(true)]
        public override ImageLayout BackgroundImageLayout
        {
            // Browsable(true) together with the Behavior category lists this property in the
            // designer under Behavior.
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }
        //-----------------------------------------------------------------------------------
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Category("Appearance")]
        [Browsable(true)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            // The value is forwarded unchanged, and the base class handles validation such as
            // transparent colours.
            set
            {
                base.BackColor = value;
            }
        }
        //-----------------------------------------------------------------------------------
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public override Image BackgroundImage
        {
            // Always makes this member visible in IntelliSense, unlike the three Advanced
            // properties above.
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }//======= End of Function =========================================================
    }//=========== End of Class ==============================================================
}//=============== End of Namespace = ========================================================
