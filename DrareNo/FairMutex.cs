using System.Collections.Generic;
using System.Threading;

namespace DrareNo
{
	/// <summary>
	/// A lock used like a Mutex (WaitOne/ReleaseMutex) that hands itself on in the order the
	/// threads asked for it. Like a Mutex it is re-entrant: the owner may take it again and must
	/// release it as many times. Unlike a Mutex, a ReleaseMutex from a thread that does not own
	/// it is ignored, because callers release in a finally block even when WaitOne failed.
	/// </summary>
	public class FairMutex
	{
		private readonly object sync = new object();
		private readonly LinkedList<Thread> waiting = new LinkedList<Thread>();
		private Thread owner = null;
		private int count = 0;

		/// <summary>Waits at most millisecondsTimeout ms (Timeout.Infinite: no limit); false if the time ran out.</summary>
		public bool WaitOne(int millisecondsTimeout)
		{
			Thread me = Thread.CurrentThread;
			lock (sync)
			{
				if (owner == me)
				{
					count++;
					return true;
				}
				LinkedListNode<Thread> node = waiting.AddLast(me);
				int start = System.Environment.TickCount;
				try
				{
					// Only the first thread in line may take the lock once it is free.
					while (owner != null || waiting.First != node)
					{
						int wait = Timeout.Infinite;
						if (millisecondsTimeout != Timeout.Infinite)
						{
							wait = millisecondsTimeout - (System.Environment.TickCount - start);
							if (wait <= 0)
								return false;
						}
						Monitor.Wait(sync, wait);
					}
					owner = me;
					count = 1;
					return true;
				}
				finally
				{
					waiting.Remove(node);
					Monitor.PulseAll(sync);
				}
			}
		}

		public void ReleaseMutex()
		{
			lock (sync)
			{
				if (owner != Thread.CurrentThread)
					return;
				if (--count == 0)
				{
					owner = null;
					Monitor.PulseAll(sync);
				}
			}
		}
	}
}
