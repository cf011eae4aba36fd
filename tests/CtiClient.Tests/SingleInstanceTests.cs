using System;
using System.Threading;
using CtiPhone;
using Xunit;

namespace CtiClient.Tests
{
    /// <summary>
    /// The PC Phone start lets one copy run: a second start finds the first one's mutex taken and
    /// hands over to it instead of starting again.
    /// </summary>
    public class SingleInstanceTests
    {
        [Fact]
        public void SecondStartIsNotFirstWhileTheFirstRuns()
        {
            string name = "CtiPhone.exe-" + Guid.NewGuid().ToString("N");
            using (SingleInstanceTracker first = new SingleInstanceTracker(name))
            {
                Assert.True(first.IsFirstInstance);
                bool secondIsFirst = true;
                Thread second = new Thread(() =>
                {
                    using (SingleInstanceTracker tracker = new SingleInstanceTracker(name))
                        secondIsFirst = tracker.IsFirstInstance;
                });
                second.Start();
                Assert.True(second.Join(15000));
                Assert.False(secondIsFirst);
            }
        }
    }
}
