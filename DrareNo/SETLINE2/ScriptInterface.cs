using System.Collections.Generic;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Entry points of a compiled script class, called in this order by the script editor:
	/// Initialize, Run, then CleanUp (also after a failure, with success = false).
	/// </summary>
	public interface ScriptInterface
	{
		string Version();
		void Initialize(IOList ioList, string title, string dir);
		void Run(IOList ioList);
		void CleanUp(IOList ioList, bool success);
	}

	/// <summary>
	/// The devices attached to a script, as they were when the run started; a script looks them up
	/// by alias.
	/// </summary>
	public class IOList
	{
		private readonly List<InteractiveObject> objects;

		public IOList(List<InteractiveObject> objects)
		{
			this.objects = new List<InteractiveObject>(objects);
		}

		/// <summary>
		/// The first object whose alias is exactly the given one, or null (Nothing) if none is.
		/// </summary>
		public InteractiveObject get(string alias)
		{
			foreach (InteractiveObject io in objects)
			{
				if (io.Alias == alias)
				{
					return io;
				}
			}
			return null;
		}
	}
}
