using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Core.Utils
{
    /// <summary>
    /// Runs an action and, when it throws, runs it again up to onErrorMaxRetries more times,
    /// waiting the interval before each retry; the last failure reaches the caller.
    /// </summary>
    public static class Retry
    {
        public static readonly TimeSpan DefaultRetryInterval = TimeSpan.FromSeconds(1);

        public static void Do(Action action, TimeSpan? interval = null, int onErrorMaxRetries = 3)
        {
            for (var retry = 0; ; retry++)
            {
                try
                {
                    action();
                    return;
                }
                catch (Exception) when (retry < onErrorMaxRetries)
                {
                    Thread.Sleep(interval ?? DefaultRetryInterval);
                }
            }
        }

        public static async Task DoAsync(Func<Task> action, TimeSpan? interval = null, int onErrorMaxRetries = 3)
        {
            for (var retry = 0; ; retry++)
            {
                try
                {
                    await action().ConfigureAwait(false);
                    return;
                }
                catch (Exception) when (retry < onErrorMaxRetries)
                {
                    await Task.Delay(interval ?? DefaultRetryInterval).ConfigureAwait(false);
                }
            }
        }
    }
}
