/*
 * Stores the layout of the abandoned-calls list window: the width of each of its six columns, the
 * window's position and size, and which column it is sorted by and in which direction. Every
 * property reads and writes its own backing field with no checks, so any width, location or sort
 * column is accepted as given. The class is marked Serializable so a whole instance can be saved
 * and restored with the rest of the user's settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace CtiClientCommon
{
    [Serializable]
    public class AbandonedCallsWindowSettings
    {
        private int 
            _ArrivalTimeWidth,
            _CallbackStatusWidth,
            _CallerIdWidth,
            _DateWidth,
            _GroupWidth;

        private Point
            _Location;

        private Size
            _Size;

        private int
            _SortColumn;

        private ListSortDirection
            _SortOrder;

        private int
            _WaitTimeWidth;

        /// <summary>
        /// Sets the defaults for a first run: each column is 100 wide, so the six columns take 600
        /// of the 620-wide window, which is placed at (100, 100) and 300 high. The list starts
        /// sorted on column 0, ascending.
        /// </summary>
        public AbandonedCallsWindowSettings()
        {
            _ArrivalTimeWidth = 100;
            _CallbackStatusWidth = 100;
            _CallerIdWidth = 100;
            _DateWidth = 100;
            _GroupWidth = 100;
            _Location = new Point(100, 100);
            _Size = new Size(620, 300);
            _SortColumn = 0;
            _SortOrder = ListSortDirection.Ascending;
            _WaitTimeWidth = 100;

        }

        public int ArrivalTimeWidth
        {
            get { return _ArrivalTimeWidth; }
            set { _ArrivalTimeWidth = value; }
        }

        public int CallbackStatusWidth
        {
            get { return _CallbackStatusWidth; }
            set { _CallbackStatusWidth = value; }
        }

        public int CallerIdWidth
        {
            get { return _CallerIdWidth; }
            set { _CallerIdWidth = value; }
        }

        public int DateWidth
        {
            get { return _DateWidth; }
            set { _DateWidth = value; }
        }

        public int GroupWidth
        {
            get { return _GroupWidth; }
            set { _GroupWidth = value; }
        }

        public Point Location
        {
            get { return _Location; }
            set { _Location = value; }
        }

        public Size Size
        {
            get { return _Size; }
            set { _Size = value; }
        }

        public int SortColumn
        {
            get { return _SortColumn; }
            set { _SortColumn = value; }
        }

        public ListSortDirection SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }

        public int WaitTimeWidth
        {
            get { return _WaitTimeWidth; }
            set { _WaitTimeWidth = value; }
        }


    }
}
