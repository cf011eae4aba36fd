/*
 * Holds settings for two threshold levels, each with a color, an apply flag and an alert flag,
 * plus a default color, a comparison direction flag and an optional conditional value, and stores
 * them as attributes of a single XML element. Serialize writes every setting as text, with
 * booleans as "True" or "False". Deserialize reads them back from the current element's attributes
 * without moving the reader. A missing attribute leaves the current value in place, except
 * ConditionalValue. Levels read as negative are raised to zero, so a round trip turns a negative
 * level into 0.
 */
using System;
using System.Xml;

namespace Vision.Data
{
    [Serializable]
    public class Threshold
    {
        // defaults
        protected string defaultColor;
        protected int level1;
        protected int level2;
        protected string color1;
        protected string color2;
        // booleans for display
        protected bool applyDefault;
        protected bool apply1;
        protected bool apply2;
        protected bool alert1;
        protected bool alert2;
        protected bool triggerGreater;
        protected string conditionValue;

        /// <summary>
        /// Both levels start at 0, and every flag starts off except TriggerOnGreaterThan.
        /// conditionValue starts null, so Serialize omits it until it is set.
        /// </summary>
        public Threshold()
        {
            defaultColor = "Lime";
            level2 = 0;
            level1 = 0;
            color2 = "Red";
            color1 = "Yellow";
            triggerGreater = true;
            applyDefault = false;
            apply1 = false;
            apply2 = false;
            alert1 = false;
            alert2 = false;
            conditionValue = null;
        }

        public int Level1
        {
            get { return level1; }
            set { level1 = value; }
        }

        public int Level2
        {
            get { return level2; }
            set { level2 = value; }
        }

        public bool ApplyDefault
        {
            get { return applyDefault; }
            set { applyDefault = value; }
        }

        public string DefaultColor
        {
            get { return defaultColor; }
            set { defaultColor = value; }
        }

        public string Color1
        {
            get { return color1; }
            set { color1 = value; }
        }

        public string Color2
        {
            get { return color2; }
            set { color2 = value; }
        }

        public bool Apply1
        {
            get { return apply1; }
            set { apply1 = value; }
        }

        public bool Apply2
        {
            get { return apply2; }
            set { apply2 = value; }
        }

        public bool Alert1
        {
            get { return alert1; }
            set { alert1 = value; }
        }

        public bool Alert2
        {
            get { return alert2; }
            set { alert2 = value; }
        }

        public bool TriggerOnGreaterThan
        {
            get { return triggerGreater; }
            set { triggerGreater = value; }
        }

        public string ConditionalValue
        {
            get { return conditionValue; }
            set { conditionValue = value; }
        }

        public void Serialize(XmlWriter writer)
        {
            // The element is named "Threshold", taken from the runtime type.
            writer.WriteStartElement(this.GetType().Name);
            writer.WriteAttributeString("DefaultColor", defaultColor);
            writer.WriteAttributeString("ApplyDefault", System.Convert.ToString(applyDefault));
            writer.WriteAttributeString("TriggerOnGreaterThan", System.Convert.ToString(triggerGreater));
            writer.WriteAttributeString("Level1", System.Convert.ToString(level1));
            writer.WriteAttributeString("Color1", color1);
            writer.WriteAttributeString("Apply1", System.Convert.ToString(apply1));
            writer.WriteAttributeString("Alert1", System.Convert.ToString(alert1));
            writer.WriteAttributeString("Level2", System.Convert.ToString(level2));
            writer.WriteAttributeString("Color2", color2);
            writer.WriteAttributeString("Apply2", System.Convert.ToString(apply2));
            writer.WriteAttributeString("Alert2", System.Convert.ToString(alert2));
            // A null value is skipped rather than written, and Deserialize then reads it back as
            // null.
            if (conditionValue != null) {
                writer.WriteAttributeString("ConditionalValue", conditionValue);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects the reader positioned on the Threshold element, since GetAttribute reads from
        /// the current node.
        /// </summary>
        public void Deserialize(XmlReader reader)
        {
            string attrValue;
            attrValue = reader.GetAttribute("DefaultColor");
            if (attrValue != null) {
                defaultColor = attrValue;
            }

            attrValue = reader.GetAttribute("ApplyDefault");
            if( attrValue != null ) {
                // Convert.ToBoolean accepts "True" or "False" in any letter case, which matches
                // what Serialize writes; any other text throws FormatException.
                applyDefault = System.Convert.ToBoolean(attrValue);
            }
            attrValue = reader.GetAttribute("TriggerOnGreaterThan");
            if( attrValue != null ) {
                triggerGreater = System.Convert.ToBoolean(attrValue);
            }
            attrValue = reader.GetAttribute("Level1");
            if( attrValue != null ) {
                // Non-numeric text throws FormatException, and values beyond the Int32 range throw
                // OverflowException. Example: "-5" parses to -5 and is then clamped, leaving
                // level1 at 0.
                level1 = System.Convert.ToInt32(attrValue);
                if( level1 < 0 ) level1 = 0;
            }
            attrValue = reader.GetAttribute("Color1");
            if( attrValue != null ) {
                color1 = attrValue;
            }
            attrValue = reader.GetAttribute("Apply1");
            if( attrValue != null ) {
                apply1 = System.Convert.ToBoolean(attrValue);
            }
            attrValue = reader.GetAttribute("Alert1");
            if( attrValue != null ) {
                alert1 = System.Convert.ToBoolean(attrValue);
            }
            attrValue = reader.GetAttribute("Level2");
            if( attrValue != null ) {
                level2 = System.Convert.ToInt32(attrValue);
                if( level2 < 0 ) level2 = 0;
            }
            attrValue = reader.GetAttribute("Color2");
            if( attrValue != null ) {
                color2 = attrValue;
            }
            attrValue = reader.GetAttribute("Apply2");
            if( attrValue != null ) {
                apply2 = System.Convert.ToBoolean(attrValue);
            }
            attrValue = reader.GetAttribute("Alert2");
            if( attrValue != null ) {
                alert2 = System.Convert.ToBoolean(attrValue);
            }
            // Assigned even when GetAttribute returns null, so a Threshold read twice loses a
            // conditional value from the first read if the second element lacks it.
            conditionValue = reader.GetAttribute("ConditionalValue");
        }
    }
}
