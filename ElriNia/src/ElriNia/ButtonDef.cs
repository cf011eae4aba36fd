/*
 * Holds the state of one telephone button. The constructor derives a fixed ID and a default
 * description from the key type and key number, and callers then set the button type, definitions
 * and the headset and error flags. ToString yields the ID=actual-definition pair that
 * ButtonList.ToString writes one per line.
 */
using System;

namespace ElriNia
{
    /// <summary>
    /// Represents the attributes of a single telephone button
    /// </summary>
    [Serializable]
    public class ButtonDef
    {
        // definition values
        private const string OTHER = "OTHER";
        /// <summary>
        /// Description prefixes get the key number appended, e.g. a line key numbered 3 is
        /// described as "Line/Feature Key 3".
        /// </summary>
        private const string LK_DESC = "Line/Feature Key ";
        private const string OT_DESC = "One Touch Key ";
        private const string SK_DESC = "Soft Key ";

        // fields
        private ButtonTypes m_btnType;
        private KeyTypes m_keyType;
        private string m_id;
        /// <summary>
        /// The current definition starts as OTHER while the actual definition starts empty, and
        /// only the actual one is written by ToString.
        /// </summary>
        private string m_def;
        private string m_actual;
        private string m_desc;
        private int m_keyNum;
        private bool m_headset;
        private bool m_error;
        // constructor
        public ButtonDef(KeyTypes kt, int keyNum)
        {
            // set defaults
            m_btnType = ButtonTypes.Other;
            m_keyType = kt;
            m_keyNum = keyNum;

            // The ID prefix depends on the key type, e.g. OneTouchKey with keyNum 12 gives ID
            // "BTN_OT12". A key type outside these four cases leaves both ID and description null.
            switch (kt)
            {
                case KeyTypes.LineKey:
                    m_desc = LK_DESC + keyNum.ToString();
                    m_id = "BTN_L" + keyNum.ToString();
                    break;

                case KeyTypes.OneTouchKey:
                    m_desc = OT_DESC + keyNum.ToString();
                    m_id = "BTN_OT" + keyNum.ToString();
                    break;

                case KeyTypes.FunctionKey:
                    m_desc = "Function Key " + keyNum.ToString();
                    m_id = "BTN_FN" + keyNum.ToString();
                    break;

                case KeyTypes.SoftKey:
                    m_desc = SK_DESC + keyNum.ToString();
                    m_id = "BTN_SK" + keyNum.ToString();
                    break;
            }

            // set other defaults
            m_def = OTHER;
            m_headset = false;
            m_error = false;
            m_actual = String.Empty;
        }

        // properties
        public ButtonTypes ButtonType
        {
            get { return m_btnType; }
            set { m_btnType = value; }
        }

        public KeyTypes KeyType
        {
            get { return m_keyType; }
        }

        public string CurrentDefinition
        {
            get { return m_def; }
            set { m_def = value; }
        }

        public string ActualDefinition
        {
            get { return m_actual; }
            set { m_actual = value; }
        }

        public string Description
        {
            get { return m_desc; }
            set { m_desc = value; }
        }

        /// <summary>
        /// The ID has no setter and is fixed at construction, and ButtonList.Find matches buttons
        /// by this value.
        /// </summary>
        public string ID
        {
            get { return m_id; }
        }

        public bool IsHeadset
        {
            get { return m_headset; }
            set { m_headset = value; }
        }

        public bool IsError
        {
            get { return m_error; }
            set { m_error = value; }
        }

        /// <summary>
        /// Returns the Button ID / Button Definition pair as a string,
        /// suitable for printing, debugging or configuration
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // An empty actual definition still yields the pair, e.g. a line key numbered 3 with no
            // actual definition gives "BTN_L3=".
            return m_id + "=" + m_actual;
        }
    }
}
