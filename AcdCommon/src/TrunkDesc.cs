/*
 * A serializable trunk entry identified by number, with a display name.
 */
using System;

namespace AcdCommon
{
    [Serializable()]
    public class TrunkDesc
    {
        private int _Number;
        public int Number
        {
            get
            {
                return _Number;
            }
            set
            {
                _Number = value;
            }
        }

        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
    }
}
