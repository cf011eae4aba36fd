/*
 * Holds a mutable pair of bounds. UshortRange fixes the type to ushort for the listen port range
 * that VideoReceiver.Begin walks from Min to Max.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    public class Range<T>
    {
        private T max;
        private T min;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public Range(T min, T max)
        {
            // Both bounds are stored as given and never compared. In Begin, a Min above Max makes
            // the port loop run zero times, so startRet stays -1 and Begin throws.
            this.min = min;
            this.max = max;
        }
        /// <summary>
        /// Maxの値
        /// </summary>
        public T Max
        {
            get { return max; }
            set { max = value; }
        }
        /// <summary>
        /// Minの値
        /// </summary>
        public T Min
        {
            get { return min; }
            set { min = value; }
        }
    }
    public class UshortRange : Range<ushort>
    {
        public UshortRange(ushort min, ushort max)
            : base(min, max)
        {
        }
    }
}
