using System.Threading;

namespace Mibemex
{
    /// <summary>
    /// Blocks the calling thread for a fixed number of milliseconds.
    /// </summary>
    public class ThreadWaiter
    {
        private readonly int milliseconds;

        public ThreadWaiter(int milliseconds)
        {
            this.milliseconds = milliseconds;
        }

        public void Wait()
        {
            Thread.Sleep(milliseconds);
        }
    }
}
