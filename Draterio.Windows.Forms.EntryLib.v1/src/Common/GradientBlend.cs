using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1.Common {
	/// <summary>
    /// Represents the Preset or CustomBlend used to draw the Gradient
	/// </summary>
    /// 
    [System.SerializableAttribute()]
    [System.ComponentModel.TypeConverter(typeof(Draterio.Windows.Forms.EntryLib.v1.Common.GradientBlendConverter))]
    public class GradientBlend {

        /// <summary>
        /// The Position of the GradientBlend
        /// </summary>
        private float PPosition;

        /// <summary>
        /// The Factor of the GradientBlend
        /// </summary>
        private float PFactor;

        public GradientBlend() {
        }
        /// <summary>
        /// Gets or sets the position of the GradientBlend
        /// </summary>
        public float Position {
            // Position is always within 0 to 1.
            get {
                return PPosition;
            }
            // Values outside the range are clamped rather than rejected. For example, 1.5 becomes
            // 1 and -0.2 becomes 0. NaN fails both comparisons and is stored unchanged.
            set {
                if (value > 1) {
                    PPosition = 1;
                }
                else if (value < 0) {
                    PPosition = 0;
                }
                else {
                    PPosition = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the factor of the GradientBlend
        /// </summary>
        public float Factor {
            get {
                return PFactor;
            }
            // Factor is clamped the same way as Position: 1.5 becomes 1 and -0.2 becomes 0. NaN is
            // stored as given.
            set {
                if (value > 1) {
                    PFactor = 1;
                }
                else if (value < 0) {
                    PFactor = 0;
                }
                else {
                    PFactor = value;
                }
            }
        }
    }
}
