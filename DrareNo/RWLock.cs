/*
 * Hands out named reader/writer locks. GetLock keeps one MyRWLock per id in a static table and
 * wraps it in a new RWLock on every call, so callers using the same id contend on the same
 * underlying lock. Each wrapper records whether it holds a read or a write lock and can hold only
 * one at a time. Enter or Lock must be paired with Leave on the same wrapper.
 */
using System;
using System.Threading;
using System.Collections;

namespace DrareNo
{
    public class RWLock
    {
        private readonly MyRWLock rwLock;

        /// <summary>
        /// Shared by all threads and guarded by lock(locksList); entries are never removed.
        /// </summary>
        private static readonly Hashtable locksList = new Hashtable();
        public static RWLock GetLock(string id)
        {
            lock (locksList)
            {
                // Hashtable yields null for a missing id, which triggers creating the entry.
                MyRWLock myLock = (MyRWLock)locksList[id];
                if (myLock == null)
                {
                    myLock = new MyRWLock();
                    locksList.Add(id, myLock);
                }
                return new RWLock(myLock);
            }
        }

        /// <summary>
        /// Per-wrapper state, so holding is tracked per RWLock object rather than per id.
        /// </summary>
        bool lockedForReading = false;
        bool lockedForWriting = false;

        private RWLock(MyRWLock myLock)
        {
            rwLock = myLock;
        }

        // Waiting for a read lock
        public void Enter()
        {
            Enter(-1);
        }

        // Waiting for a read lock
        public void Enter(int millisecondsTimeout)
        {
            if (!lockedForReading && !lockedForWriting)
            {
                // The flag is set only after the acquire call returns, so if that call throws, the
                // wrapper stays unlocked.
                rwLock.AcquireReaderLock(millisecondsTimeout);
                lockedForReading = true;
            }
            else
            {
                if (lockedForReading)
                {
                    throw new Exception("Cannot execute Enter(), the RWLock is already locked for reading");
                }
                else if (lockedForWriting)
                {
                    throw new Exception("Cannot execute Enter(), the RWLock is already locked for writing");
                }
            }
        }

        // Waiting for a write lock
        public void Lock()
        {
            Lock(-1);
        }

        // Waiting for a write lock
        public void Lock(int millisecondsTimeout)
        {
            if (!lockedForReading && !lockedForWriting)
            {
                rwLock.AcquireWriterLock(millisecondsTimeout);
                lockedForWriting = true;
            }
            else
            {
                if (lockedForReading)
                {
                    throw new Exception("Cannot execute Enter(), the RWLock is already locked for reading");
                }
                else if (lockedForWriting)
                {
                    throw new Exception("Cannot execute Enter(), the RWLock is already locked for writing");
                }
            }
        }

        /// <summary>
        /// Releases whichever lock this wrapper holds; calling it when nothing is held does
        /// nothing.
        /// </summary>
        public void Leave()
        {
            if (lockedForReading)
            {
                rwLock.ReleaseReaderLock();
                lockedForReading = false;
            }
            if (lockedForWriting)
            {
                rwLock.ReleaseWriterLock();
                lockedForWriting = false;
            }
        }

        public bool LockPending
        {
            get
            {
                // True while at least one writer is waiting on the shared lock.
                return (rwLock.WritersWaitingToAcquireWriterLock > 0);
            }
        }
    }
}
