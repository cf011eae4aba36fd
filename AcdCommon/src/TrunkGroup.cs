/*
 * A serializable numbered, named group of trunks, holding its members as a TrunkDesc array.
 */
using System;

namespace AcdCommon
{
    [Serializable()]
    public class TrunkGroup
    {
        #region "Members"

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

        private TrunkDesc[] _Trunks;
        public TrunkDesc[] Trunks
        {
            get
            {
                return _Trunks;
            }

            set
            {
                _Trunks = value;
            }
        }

        /// <summary>
        /// Trunks starts out null rather than empty, so code must assign an array before reading
        /// its Length or indexing it; Number starts at 0 and Name at null.
        /// </summary>
        public TrunkGroup()
        {
            this.Number = 0;
            this.Name = null;
            this.Trunks = null;
        }
        #endregion
    }
}
