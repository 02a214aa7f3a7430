/*
 * Tests for the two threading primitives. RWLock hands out handles that share one shared/exclusive
 * lock per string id, and Synchronizer coordinates registered threads at numbered steps. Each test
 * uses a new GUID as its id, so it gets its own lock or synchronizer and cannot meet the state of
 * another test. Worker threads are started and joined inside each test, and their outcome is
 * passed back through captured variables or Interlocked counters.
 */
using System;
using System.Threading;
using DrareNo;
using Xunit;

namespace IxlogUlcos.Tests
{
    public class ThreadingTests
    {
        [Fact]
        public void RWLockHandlesShareTheLockOfTheirIdAndRefuseReentry()
        {
            string id = Guid.NewGuid().ToString();
            // Both handles come from the same id, so they act on one shared lock.
            RWLock writer = RWLock.GetLock(id), reader = RWLock.GetLock(id);
            // Lock takes the exclusive lock. A later Enter on the same thread must throw, not
            // reenter.
            writer.Lock();
            Assert.ThrowsAny<Exception>(() => writer.Enter());
            Exception timedOut = null;
            // The shared Enter on another thread has a 50 ms timeout, and while the exclusive lock
            // is held it must fail with ApplicationException.
            var t = new Thread(() => { try { reader.Enter(50); } catch (Exception e) { timedOut = e; } });
            t.Start();
            t.Join();
            Assert.IsType<ApplicationException>(timedOut);
            // Two Leave calls are made. The Enter(50) on a fresh handle then shows that the lock
            // is free, since a held lock would make it time out and throw.
            writer.Leave();
            writer.Leave();
            RWLock.GetLock(id).Enter(50);
        }

        [Fact]
        public void LockPendingIsTrueWhileAWriterWaits()
        {
            string id = Guid.NewGuid().ToString();
            RWLock reader = RWLock.GetLock(id);
            reader.Enter();
            Assert.False(reader.LockPending);
            // The writer blocks in Lock while the reader holds the lock. The test polls
            // LockPending every 10 ms, up to 200 times (2 s).
            var t = new Thread(() => { RWLock w = RWLock.GetLock(id); w.Lock(); w.Leave(); });
            t.Start();
            for (int i = 0; i < 200 && !reader.LockPending; i++) Thread.Sleep(10);
            Assert.True(reader.LockPending);
            // Releasing the reader lets the waiting writer take and release the lock, so the
            // thread must finish and nothing may remain pending.
            reader.Leave();
            Assert.True(t.Join(5000));
            Assert.False(reader.LockPending);
        }

        [Fact]
        public void SynchronizerElectsOneFirstAtACheckPointAndAssemblesAll()
        {
            Synchronizer sync = Synchronizer.GetSynchronizer(Guid.NewGuid().ToString());
            int firsts = 0, assembled = 0;
            ThreadStart run = () =>
            {
                // Each thread registers at step 1. CheckPoint(1) must return true for exactly one
                // thread, and AssemblyPoint(1) must let both through.
                sync.Register(1);
                if (sync.CheckPoint(1)) Interlocked.Increment(ref firsts);
                sync.AssemblyPoint(1);
                Interlocked.Increment(ref assembled);
                sync.Unregister();
            };
            var a = new Thread(run); var b = new Thread(run);
            a.Start(); b.Start();
            Assert.True(a.Join(10000) && b.Join(10000));
            Assert.Equal(1, firsts);
            Assert.Equal(2, assembled);
        }

        [Fact]
        public void SynchronizerRefusesUnregisteredThreadsOldStepsAndLateRegistration()
        {
            string id = Guid.NewGuid().ToString();
            Synchronizer sync = Synchronizer.GetSynchronizer(id);
            Assert.Same(sync, Synchronizer.GetSynchronizer(id));
            // A thread that has not registered is refused at both kinds of point.
            Assert.Throws<Synchronizer.SynchronizerException>(() => sync.CheckPoint(1));
            Assert.Throws<Synchronizer.SynchronizerException>(() => sync.AssemblyPoint(1));
            sync.Register(0);
            // After Register(0), an AssemblyPoint at step 0 is refused.
            Assert.Throws<Synchronizer.SynchronizerException>(() => sync.AssemblyPoint(0));
            Exception late = null;
            // Another thread's Register(0) is refused while this one is registered. After
            // Unregister, this thread can register again and, being alone, wins CheckPoint(1).
            var t = new Thread(() => { try { sync.Register(0); } catch (Exception e) { late = e; } });
            t.Start(); t.Join();
            Assert.IsType<Synchronizer.SynchronizerException>(late);
            sync.Unregister();
            sync.Register(0);
            Assert.True(sync.CheckPoint(1));
            sync.Unregister();
        }
    }
}
