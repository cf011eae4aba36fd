// Stand-in for the ACT! SDK's Act.Framework.Phones (the SDK can't be had): the phone masks of the
// database, each '%' of a mask's text standing for one digit.
using System.Collections.Generic;
using Act.Shared.Collections;

namespace Act.Framework.Phones
{
    public class Mask
    {
        public Mask(string maskText, bool active = true)
        {
            MaskText = maskText;
            Active = active;
        }

        public string MaskText { get; private set; }

        public bool Active { get; set; }
    }

    public class PhoneManager
    {
        public PhoneManager()
        {
            Masks = new List<Mask>();
        }

        public List<Mask> Masks { get; private set; }

        public MaskCollection GetActiveMasks()
        {
            return new MaskCollection(Masks.FindAll(m => m.Active));
        }

        public class MaskCollection : ReadOnlyList<Mask>
        {
            public MaskCollection(IEnumerable<Mask> masks) : base(masks)
            {
            }
        }
    }
}
