using System.Threading;

namespace DrareNo
{
    /// <summary>
    /// The lock shared by the RWLock handles of one id: a ReaderWriterLock that also counts the
    /// writers still waiting for it, so that long readers can step aside (RWLock.LockPending).
    /// </summary>
    public class MyRWLock
    {
        private readonly ReaderWriterLock rwLock = new ReaderWriterLock();
        private int writersWaiting;

        public int WritersWaitingToAcquireWriterLock
        {
            get { return Thread.VolatileRead(ref writersWaiting); }
        }

        /// <summary>Throws ApplicationException when the time-out elapses.</summary>
        public void AcquireReaderLock(int millisecondsTimeout)
        {
            rwLock.AcquireReaderLock(millisecondsTimeout);
        }

        /// <summary>Throws ApplicationException when the time-out elapses.</summary>
        public void AcquireWriterLock(int millisecondsTimeout)
        {
            Interlocked.Increment(ref writersWaiting);
            try
            {
                rwLock.AcquireWriterLock(millisecondsTimeout);
            }
            finally
            {
                Interlocked.Decrement(ref writersWaiting);
            }
        }

        public void ReleaseReaderLock()
        {
            rwLock.ReleaseReaderLock();
        }

        public void ReleaseWriterLock()
        {
            rwLock.ReleaseWriterLock();
        }
    }
}
