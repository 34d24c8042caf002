using System.Threading;
using NorreRo.Args;
using NorreRo.InstanceLock;
using Xunit;

namespace Startup.Tests
{
    public class InstanceLockTests
    {
        private static NewCertificateArgs Request(long device) => new NewCertificateArgs { DeviceId = device, CertificateCode = "lockTest" };

        // A named mutex is owned per thread, so the second instance asks from a thread of its own.
        private static AcquireLockResult AcquireElsewhere(RunArgs args)
        {
            var result = default(AcquireLockResult);
            var thread = new Thread(() => { using (var second = InstanceLockFactory.CreateLock(args)) result = second.AcquireLock(); });
            thread.Start();
            thread.Join();
            return result;
        }

        [Fact]
        public void SecondLockForTheSameRequestIsRefusedButNotForAnother()
        {
            using (var first = InstanceLockFactory.CreateLock(Request(1)))
            {
                Assert.True(first.AcquireLock().IsSuccessful);

                var same = AcquireElsewhere(Request(1));
                Assert.False(same.IsSuccessful);
                Assert.Contains("lockTest", same.ErrorMessage);

                Assert.True(AcquireElsewhere(Request(2)).IsSuccessful);
            }
        }
    }
}
