/*
 * Keeps GradientBlend objects in a CollectionBase and exposes a typed Add, a typed Remove and a
 * read-only typed indexer.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
    [Serializable()]
    public class GradientBlendCollection : CollectionBase
    {
        #region Methods
        public void Add(GradientBlend NewGradientBlend)
        {
            // Goes through List rather than InnerList, so CollectionBase's validation and On-hooks
            // run, and its default validation rejects null.
            this.List.Add(NewGradientBlend);
        }
        public void Remove(GradientBlend AGradientBlend)
        {
            // CollectionBase throws ArgumentException when the item is not in the collection.
            this.List.Remove(AGradientBlend);
        }
        #endregion
        #region Properties
        public GradientBlend this[int index]
        {
            get
            {
                return (GradientBlend)this.List[index];
            }
        }
        /// <summary>
        /// These three return fixed values: the size is never fixed, access is never synchronized,
        /// and the collection itself is the lock object.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }
        public object SyncRoot
        {
            get
            {
                return this;
            }
        }
        #endregion
    }

}
