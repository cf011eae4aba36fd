/*
 * Two serializable descriptors, for a queue and for an agent, each with an ID, a name and an
 * enabled flag.
 */
using System;

namespace AcdCommon
{
    [Serializable()]
    public class QueueDesc
    {
        public string ID;
        public string Name;
        public bool IsEnabled;
        /// <summary>
        /// For example, ID "5", Name "Sales" and IsEnabled true give "5 - Sales: Enabled=True".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}: Enabled={2}", ID, Name, IsEnabled);
        }
    }

    [Serializable()]
    public class AgentDesc
    {
        public string ID;
        public string Name;
        public bool IsEnabled;
        public override string ToString()
        {
            return string.Format("{0} - {1}: Enabled={2}", ID, Name, IsEnabled);
        }
    }
}
