/*
 * Pairs a VmGreetingArgs value with an IVoiceMail instance so both travel as one object; both are
 * set only in the constructor, exposed read-only and not checked for null.
 */
using ElriNia;

namespace CtiClientCommon
{
    public class VmArgsEx
    {
        private VmGreetingArgs _GreetingArgs;
        public VmGreetingArgs GreetingArgs
        {
            get { return _GreetingArgs; }
        }

        private IVoiceMail _Ivm;
        public IVoiceMail Ivm
        {
            get { return _Ivm; }
        }

        public VmArgsEx(VmGreetingArgs args, IVoiceMail dev)
        {
            _GreetingArgs = args;
            _Ivm = dev;
        }
    }
}
