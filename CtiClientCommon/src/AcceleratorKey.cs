/*
 * Holds one keyboard shortcut as a Keys value with modifier flags, together with a description,
 * lock and enabled flags, an attached action object and an Accelerators function. Identity rests
 * on the key alone: GetHashCode returns the key's integer value, and Equals compares another
 * object's hash code against it, so two instances with the same key combination are equal whatever
 * their descriptions. ToKeyString turns the key into readable text for display.
 */
using System;
using System.Windows.Forms;

namespace CtiClientCommon
{
    [Serializable]
    public class AcceleratorKey
    {
        private Keys key_;
        private bool m_Locked;
        private string desc;
        [NonSerialized]
        private object act;
        /// <summary>
        /// Backs Enabled; no constructor sets it, so a new instance starts disabled.
        /// </summary>
        private bool vis;
        private Accelerators accel;

        public AcceleratorKey() { }
        public AcceleratorKey(Keys key)
        {
            key_ = key;
        }
        public AcceleratorKey(Keys key, string description)
        {
            key_ = key;
            desc = description;
        }
        public AcceleratorKey(Keys key, string description, Accelerators acc)
        {
            key_ = key;
            desc = description;
            accel = acc;
        }
        public Keys Key
        {
            get { return key_; }
            set { key_ = value; }
        }
        public bool Locked
        {
            get { return m_Locked; }
            set { m_Locked = value; }
        }
        public string Description
        {
            get { return desc; }
            set { desc = value; }
        }
        public object Action
        {
            get { return act; }
            set { act = value; }
        }
        public Accelerators Function
        {
            get { return accel; }
            set { accel = value; }
        }
        public bool Enabled
        {
            get { return vis; }
            set
            {
                vis = value;
            }
        }
        public override int GetHashCode()
        {
            // Modifier bits are part of the value, so Ctrl+A and plain A hash differently.
            return (int)key_;
        }
        public override bool Equals(object obj)
        {
            // Any non-null object whose hash code equals this key's integer value counts as equal,
            // not only another AcceleratorKey.
            if (obj != null && obj.GetHashCode() == (int)key_)
                return true;
            else
                return false;
        }
        public override string ToString()
        {
            // Null when the instance was built without a description.
            return desc;
        }
        public string ToKeyString()
        {
            string strkey = "";
            // Prefixes always come in the order Ctl, Alt, Shift; for example Control|Shift|F5
            // gives "Ctl-Shift-F5", and a key with no modifiers, such as F5, gives "F5".
            if ((key_ & Keys.Modifiers) != 0)
            {
                Keys nomodkey = (key_ & Keys.KeyCode);
                if ((key_ & Keys.Control) != 0)
                    strkey += "Ctl-";
                if ((key_ & Keys.Alt) != 0)
                    strkey += "Alt-";
                if ((key_ & Keys.Shift) != 0)
                    strkey += "Shift-";
                strkey += nomodkey.ToString();
            }
            else
            {
                strkey = key_.ToString();
            }
            return strkey;
        }
    }
}
