using System;
using System.Threading;

namespace XmlSubsetDataSetNameSpace
{
    /// <summary>
    /// Holds the DataSetClass object that XmlSubsetClass works through. ThreadRunner, run on the
    /// thread that XmlSubsetClass starts, creates it; DataSetObjectGet waits for it a bounded time
    /// and gives null when it is not there, which the callers report as ENGINE_IS_NULL.
    /// </summary>
    public class DataSetThreadClass
    {
        private DataSetClass m_DataSetObject;
        private ManualResetEvent m_Created = new ManualResetEvent(false);

        public void ThreadRunner()
        {
            m_DataSetObject = new DataSetClass();
            m_Created.Set();
        }

        public DataSetClass DataSetObjectGet()
        {
            m_Created.WaitOne(5000);
            return m_DataSetObject;
        }
    }
}
