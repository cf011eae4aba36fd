// Stand-in for the ACT! SDK's Act.Shared.Collections (the SDK can't be had): the read-only,
// indexed list that the stand-in's ContactList and PhoneManager.MaskCollection are built on.
using System.Collections;
using System.Collections.Generic;

namespace Act.Shared.Collections
{
    public class ReadOnlyList<T> : IEnumerable
    {
        private readonly List<T> items;

        public ReadOnlyList(IEnumerable<T> items)
        {
            this.items = new List<T>(items);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
