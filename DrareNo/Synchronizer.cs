using System;
using System.Collections;
using System.Threading;

namespace DrareNo
{
    /// <summary>
    /// Class Synchronizer provides a way to register threads and establish synchronisation points among their execution.
    /// 
    /// A call to <see cref="Register(int)"/> suspends the calling thread until a certain time has passed, which is intended
    /// for other threads to subscribe.
    ///  
    /// A set of threads may establish two types of synchronisation point; these can be arranged in any convenient order depending on the situation.
    /// 
    /// <p>
    /// First, the checkpoints. The function <see cref="CheckPoint(int)"/> immediately returns if a thread is not the first of a set to reach the point,
    /// otherwise it returns after all other members of the set have reached the same checkpoint.
    /// 
    /// <p>
    /// Checkpoints will prove useful when a reference has to be elected. Suppose you have four threads and you want the first three to call <see cref="CheckPoint(int)"/>,
    /// then the fourth should get the information that it has been racing a bit slowly, say by using <see cref="CheckPoint(int)"/>'s return value :
    /// 
    /// <code>
    /// void fourth()
    /// {
    ///     if (sync.CheckPoint(1))
    ///        Console.WriteLine("You've been left behind, pal");
    ///     else
    ///        Console.WriteLine("The others give up waiting for you");
    /// }
    /// </code>
    /// 
    /// <p>
    /// Second, the assembly points. The function <see cref="AssemblyPoint(int)"/> does not return until all registered threads have passed the same assembly point.
    /// 
    /// <p>
    /// Assembly points will prove useful when a certain task has to be done after any sort of gathering. For instance, you may want thread A and thread B to synchronise on step=1:
    /// 
    /// <code>
    /// void A()
    /// {
    ///     IImportantResource r = AcquireResource();
    ///                                
    ///     sync.AssemblyPoint(1);
    ///     
    ///     r.Use();          // synchronised with B accessing r.
    /// }
    /// </code>
    /// 
    /// <note>
    /// This class provides for a convenient solution, however it does not scale well with the number of threads. 
    /// As is, the algorithm has no ambition regarding performance, nor smart exception handling, nor unregistry queues (which are not limited by the scope of the problem).
    /// </note>
    /// </summary>
    public class Synchronizer
    {
        /// <summary>
        /// Boxes the caller into a synchronizer of given id. Creates it if required.
        /// </summary>
        /// <param name="id">Identifier for the synchronizer to be used by the caller.</param>
        /// <returns>A Synchronizer object. You can use a synchronizer without keeping it in a variable.</returns>
        static public Synchronizer GetSynchronizer(string id)
        {
            // The static table is shared by all threads, so lookup and creation must happen under
            // one lock to avoid two instances for the same id.
            lock (synchronizersList)
            {
                // Hashtable returns null for a missing key instead of throwing, which drives
                // creation.
                Synchronizer result = synchronizersList[id] as Synchronizer;
                if (result == null)
                {
                    result = new Synchronizer();
                    synchronizersList.Add(id, result);
                }
                return result;
            }
        }

        // Exception type for this class.
        public class SynchronizerException : Exception
        {
            public SynchronizerException(string reason) : base(reason)
            { }
        }
    
        /// <summary> 
        /// Transfers the synchronization status of thread <paramref name="from"/> to thread <paramref name="to"/>. 
        /// The target thread must not be intended to be registered or unregistered, rather used for synchronization purpose.
        /// </summary>
        /// <param name="from">The thread whom assembly/check points are transfered from.</param>
        /// <param name="to">The thread whom assembly/check points are transfered to.</param>
        public void Delegates(Thread from, Thread to)
        {
            lock (this)
            {
                // Null threads are ignored silently, before the registration check.
                if (from == null || to == null)
                    return;

                if (!checkPoints.ContainsKey(from) && !assemblyPoints.ContainsKey(from))
                    throw new SynchronizerException("The calling thread is not registered");

                // The target's existing entries are overwritten, and the source thread is no
                // longer counted by either kind of point.
                if (checkPoints.ContainsKey(from))
                {
                    checkPoints[to] = checkPoints[from];
                    checkPoints.Remove(from);
                }

                if (assemblyPoints.ContainsKey(from))
                {
                    assemblyPoints[to] = assemblyPoints[from];
                    assemblyPoints.Remove(from);
                }
            }
        }

        /// <summary> 
        ///  Signs up the caller thread (current thread) for synchronisation, 
        ///  then waits for others to register during at most wait_sec.
        /// 
        ///  Elapsed time without registry closes registries.
        /// </summary>
        public void Register(int wait_sec)
        {
            lock (this)
            {
                // Registration closes once a session starts and reopens only when every thread has
                // unregistered.
                if (!subscriptionsAreOpen)
                {
                    Console.Out.WriteLine("Synchronizer.Register() --> subscriptions are closed");
                    throw new SynchronizerException("Cannot register because a session is already in progress");
                }
                else
                {
                    Console.Out.WriteLine("Synchronizer.Register()");
                }

                // Assembly step 0 means "registered"; checkpoint -1 lies below any real step so
                // the thread counts as not yet arrived.
                this.assemblyPoints[Thread.CurrentThread] = 0;
                this.checkPoints[Thread.CurrentThread] = -1;
                Monitor.PulseAll(this);

                // Wait releases the lock; each pulse from another registering or synchronising
                // thread restarts the full timeout, so registration ends only after wait_sec
                // seconds with no pulse.
                while (Monitor.Wait(this, wait_sec*1000))
                { }

                // Closed only after the timeout, so all threads registered within the window take
                // part in the session.
                subscriptionsAreOpen = false;
            }

            // Every registered thread joins the first checkpoint here.
            CheckPoint(0);
        }

        /// <summary>
        /// Unregisters the caller thread from synchronisation. 
        /// Any step that precedes now its last used <see cref="AssemblyPoint(int)"/> will not wait thread execution.
        /// 
        /// Registry opens when the last thread unregisters.
        /// 
        /// Warning : 
        ///     there must be no other thread pending an <see cref="AssemblyPoint(int)"/> assembly when the caller unregisters.
        /// </summary>
        public void Unregister()
        {
            lock (this)
            {
                // Removing both entries shrinks the counts used by waiting threads; the PulseAll
                // below lets them recheck.
                assemblyPoints.Remove(Thread.CurrentThread);
                checkPoints.Remove(Thread.CurrentThread);

                if (assemblyPoints.Count == 0 && checkPoints.Count == 0)
                {
                    Console.Out.WriteLine("Synchronizer.Unregister() --> subscriptions are open");
                    subscriptionsAreOpen = true;
                }
                else
                {
                    Console.Out.WriteLine("Synchronizer.Unregister()");
                }

                // Waiting threads compare counts against the current table, so they must be woken
                // to see the smaller total.
                Monitor.PulseAll(this);
            }
        }

        /// <summary>
        /// If registered, returns immediately to the first thread to reach a checkpoint.
        /// Then other registered threads are notified of this check point.
        /// 
        /// The next threads to reach the same checkpoint will wait for all others to call this method.
        /// This is the exact contrary of assembly points (known in other frameworks as 'barriers').
        /// 
        /// All checkpoints must use the same value of step provided they end with all threads returning from this method (return value true or false).
        /// 
        /// Warning : 
        ///     a thread pending an <see cref="AssemblyPoint(int)"/> does not interact with this method.
        /// </summary>
        /// <returns>
        /// whether some thread is waiting on <code>step</code> or not.
        /// So the returned value can serve to determine which thread is the first to reach this step.
        /// 
        /// <example>
        /// <code>
        ///     if (sync.CheckPoint(1))
        ///         Console.WriteLine("You've been left behind, pal");
        ///     else
        ///         Console.WriteLine("The others give up waiting for you");
        /// </code>
        /// </example>
        /// </returns>
        public bool CheckPoint(int step)
        {
            bool isSelected = false;

            lock (this)
            {
                // A thread removed from checkpoints by AssemblyPoint is still allowed here, and is
                // re-added.
                if (!checkPoints.ContainsKey(Thread.CurrentThread))
                {
                    if (!assemblyPoints.ContainsKey(Thread.CurrentThread))
                        throw new SynchronizerException("The calling thread is not registered");
                }
                
                checkPoints[Thread.CurrentThread] = step;
                Console.WriteLine("Thread {0} enters checkpoint {1}", Thread.CurrentThread.Name, step);
                // Wakes waiting threads so they count this arrival.
                Monitor.PulseAll(this);

                int s, n;
                do
                {
                    s = 0;
                    // Threads already ahead are removed from the total, so they do not block
                    // this step; threads behind still count.
                    n = checkPoints.Count;
                    foreach (int steps in checkPoints.Values)
                        if (steps == step)
                            s++;
                        else if (steps >= step)
                        {
                            // E.g. three threads at steps 2, 2 and 3, waiting on step 2: s = 2 and
                            // n = 3 - 1 = 2, so they may leave.
                            n--;
                        }
                    // True when this thread is the only one at the step on some count, in
                    // particular the first arrival while the others are behind.
                    if (s == 1)
                        isSelected = true;
                    // Wait releases the lock; the counts are rebuilt from scratch after each
                    // wake-up.
                    if (s != n)
                        Monitor.Wait(this);
                }
                while (s < n);

                Console.WriteLine("Thread {0} leaves checkpoint {1}", Thread.CurrentThread.Name, step);
                // Lets the others recount now that this thread may move to a later step.
                Monitor.PulseAll(this);
            }
            return isSelected;
        }

        /// <summary>
        /// If registered, waits for all currently registered threads to reach this point (as step rank).
        /// Registering threads performs an assembly at step 0.
        /// 
        /// Calling this method with a step less than that of the thread's ultimate assembly throws an exception.
        /// 
        /// Warning : 
        ///     a thread pending an <see cref="CheckPoint(int)"/> does not interact with this method.
        /// </summary>
        public void AssemblyPoint(int step)
        {
            lock (this)
            {
                if (!assemblyPoints.ContainsKey(Thread.CurrentThread))
                    throw new SynchronizerException("The calling thread is not registered");

                // Hashtable stores boxed values, hence the cast.
                int n, s, previousStep = (int)assemblyPoints[Thread.CurrentThread];

                // Steps must strictly increase per thread; registration starts at 0, so the first
                // assembly step must be at least 1.
                if (step <= previousStep)
                    throw new SynchronizerException("The thread is trying to sync on an old assembly point");

                assemblyPoints[Thread.CurrentThread] = step;
                // Leaving the checkpoint table keeps this thread from blocking checkpoint counts
                // while it waits here.
                checkPoints.Remove(Thread.CurrentThread);
                Console.WriteLine("Thread {0} reached assembly point {1}", Thread.CurrentThread.Name, step);
                Monitor.PulseAll(this);

                do
                {
                    s = 0;
                    n = assemblyPoints.Count;
                    // T1 needs to have been registered at 2
                    // or registered at 0 but passed CheckPoint(1).
                    // if T1 registers at step 0, then it
                    // will be counted if  T2 synch for 2,
                    // if it is registered at 2, it will
                    // not be counted if t2 syncs at 1.
                    // if it was registered at 1 it is counted by t2 in each case.
                    foreach (int aStep in assemblyPoints.Values)
                        if(aStep >= step)
                            s++;
                    // Threads at or beyond this step count as arrived, so a thread already past it
                    // does not block those behind.
                    if (s != n)
                        Monitor.Wait(this);
                }
                while (s < n);

                // Wakes threads waiting at this step, which can now see a full count.
                Monitor.PulseAll(this);
            }
        }

        // Whether threads may still register; closed once registration has ended, reopened when the last thread unregisters.
        private bool subscriptionsAreOpen = true;

        // Keep track of each thread and its latest assembly for this lock
        private readonly Hashtable assemblyPoints = new Hashtable();

        // Keep track of each thread and its latest check point for this lock.
        private readonly Hashtable checkPoints = new Hashtable();

        // In practice this is a very limited set 
        private static readonly Hashtable synchronizersList = new Hashtable();
    }
}
