/*
 * Hosts a VB script file and a set of interactive objects as one activity: the script text is
 * loaded into the editor UI, and a directory watcher plus a one-shot timer reload it after it
 * changes on disk. Compiling and running happen on one worker thread that compiles the file in
 * memory, reports errors to the UI and console, then instantiates the type implementing
 * ScriptInterface and calls Initialize, Run and CleanUp on it. Activity persistence writes and
 * reads the script path and the device names as XML. A background thread accepts TCP clients from
 * a shared server and forwards console messages to them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using DrareNo.SETLINE2.Devices;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;
using DrareNo.SETLINE2;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.Security.Permissions;

namespace DrareNo.SETLINE2
{
	public class ScriptEditor : Activity
	{
		public const string ACTIVITY_NAME = "script_editor";

		private readonly ScriptEditorUI scriptEditorUI;
		/// <summary>
		/// One-shot reload timer shared by the watcher handler and its own retry path; it is
		/// created after SetScriptFile, so the watcher is already live when it is assigned.
		/// </summary>
		private readonly System.Timers.Timer scriptFileChangedTimer;
		private string scriptFile;

		private List<InteractiveObject> interactiveObjects;
		private ScriptConsole console;

		/// <summary>
		/// The single worker thread for both compile and run; it is replaced only under _lock_ and
		/// only once the previous one has ended.
		/// </summary>
		private Thread _scriptThread_;

		private readonly object _lock_ = new object();

		private Thread _liveFeedThread_;
		private bool _liveFeedEnabled_ = false;
		/// <summary>
		/// Written by the live feed thread and read by SendString; _sendLock_ keeps sends from the
		/// script thread and the feed thread from interleaving.
		/// </summary>
		private TcpClient liveFeedClient = null;
		private readonly object _sendLock_ = new object();

		private readonly System.IO.FileSystemWatcher scriptFileWatcher;

		public event ScriptEditorEventHandler ScriptStarted;
		public event ScriptEditorEventHandler ScriptFinished;

		public ScriptEditor()
			: this(null)
		{
		}

		public ScriptEditor(string file)
		{
			//create data structures
			interactiveObjects = new List<InteractiveObject>();
			// The console must exist before Add(console) below, which puts it in
			// interactiveObjects so IOList and generated scripts see it; XML export and state
			// clearing skip it explicitly.
			console = new ScriptConsole();

			//create UI object
			scriptEditorUI = new ScriptEditorUI(this);

			//Always instanciate the script console
			Add(console);

			//monitor script file
			scriptFileWatcher = new FileSystemWatcher();
			scriptFileWatcher.NotifyFilter = NotifyFilters.LastWrite;
			// Every file in the directory is watched; scriptFileWatcher_Changed narrows events
			// down to the script path.
			scriptFileWatcher.Filter = "*.*";
			scriptFileWatcher.Changed += new FileSystemEventHandler(scriptFileWatcher_Changed);

			//set selected file bufffer
			SetScriptFile(file);

			//use in case of file change, refresh the UI
			scriptFileChangedTimer = new System.Timers.Timer();
			// With AutoReset false the timer fires once, 1000 ms after it is started, so a burst
			// of write notifications leads to a single reload.
			scriptFileChangedTimer.Interval = 1000;
			scriptFileChangedTimer.AutoReset = false;
			scriptFileChangedTimer.Elapsed += new System.Timers.ElapsedEventHandler(scriptFileChangedTimer_Elapsed);

			//create a live feed server
			_liveFeedEnabled_ = true;
			// The live feed thread starts with the editor and runs until Dispose clears
			// _liveFeedEnabled_ and interrupts it.
			_liveFeedThread_ = new Thread(liveThread);
			_liveFeedThread_.Name = "ScritEditor live feed";
			_liveFeedThread_.IsBackground = true;
			_liveFeedThread_.Priority = ThreadPriority.BelowNormal;

			_liveFeedThread_.Start();
		}

		/// <summary>
		/// A failed read, for example while another program still holds the file open, restarts the
		/// timer, so the reload is retried every second until it succeeds.
		/// </summary>
		private void scriptFileChangedTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			try
			{
				OpenScriptFile();
			}
			catch
			{
				scriptFileChangedTimer.Stop();
				scriptFileChangedTimer.Start();
			}
		}

		private void scriptFileWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			// The comparison is an exact, case-sensitive string match against the stored path.
			if (e.FullPath == scriptFile)
			{
				scriptFileChangedTimer.Start();
			}
		}

		internal ScriptConsole Console
		{
			get { return console; }
		}

		/// <summary>
		/// The same system default code page is used to read, write and compile the script, so the
		/// template, the editor and the compiler agree on the bytes.
		/// </summary>
		private Encoding Encoding
		{
			get
			{
				return System.Text.Encoding.Default;
			}
		}

		/// <summary>
		/// A null path only turns the watcher off and leaves the UI as it was; if reading the file
		/// throws, the exception propagates and the watcher stays disabled.
		/// </summary>
		internal void SetScriptFile(string path)
		{
			scriptFileWatcher.EnableRaisingEvents = false;

			this.scriptFile = path;

			if (scriptFile != null)
			{
				OpenScriptFile();

				scriptEditorUI.Path = path;

				scriptFileWatcher.Path = System.IO.Path.GetDirectoryName(path);
				scriptFileWatcher.EnableRaisingEvents = true;
			}
		}

		private void OpenScriptFile()
		{
			string data = System.IO.File.ReadAllText(scriptFile, Encoding);
			scriptEditorUI.Script = data;
		}

		/// <summary>
		/// Keeps only letters and digits so an alias can serve as a VB identifier, e.g. "Power
		/// Supply-1" becomes "PowerSupply1"; an empty or all-symbol alias gives an empty string.
		/// </summary>
		private string Comply(string input)
		{
			char[] data = input.ToCharArray();
			char[] dst = new char[data.Length];
			int count = 0;
			for (int i = 0; i < data.Length; i++)
			{
				if (char.IsLetterOrDigit(data[i]))
				{
					dst[count] = data[i];
					count++;
				}				
			}
			return new string(dst, 0, count);
		}

		/// <summary>
		/// Overwrites the file at path with a template class implementing ScriptInterface, then
		/// loads and watches it through SetScriptFile, so the UI shows what was written.
		/// </summary>
		internal void NewScriptFile(string path)
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine("Imports Microsoft.VisualBasic");
			sb.AppendLine("Imports System");
			sb.AppendLine("Imports DrareNo");
			sb.AppendLine("Imports DrareNo.SETLINE2");
			sb.AppendLine("Imports DrareNo.SETLINE2.Devices");
			sb.AppendLine();
			sb.AppendLine("Public Class ScriptEditorScript");
			sb.AppendLine("Implements DrareNo.SETLINE2.ScriptInterface");
			sb.AppendLine();

			foreach (InteractiveObject io in this.interactiveObjects)
			{
				// The field type is the short runtime type name, which resolves through the
				// Imports lines written above.
				sb.AppendLine(string.Format("DIM {0} AS {1} = Nothing", Comply(io.Alias), io.GetType().Name));
			}

			sb.AppendLine();
			sb.AppendLine("Public Function Version() as string Implements ScriptInterface.Version");
			sb.AppendLine("    return \"v1.00\"");
			sb.AppendLine("End function");
			sb.AppendLine();

			sb.AppendLine("Public Sub Initialize( ioList As IOList, title As string, dir As string) Implements ScriptInterface.Initialize");
			foreach (InteractiveObject io in this.interactiveObjects)
			{
				// The raw alias is the lookup key, while the Comply form is only the variable
				// name; a missing device makes Initialize throw DeviceNotFoundException.
				sb.AppendLine(string.Format("    {0} = ioList.get(\"{1}\")", Comply(io.Alias), io.Alias));
				sb.AppendLine(string.Format("    If {0} Is Nothing Then", Comply(io.Alias)));
				sb.AppendLine(string.Format("        Throw New DeviceNotFoundException(\"{0}\")", io.Alias));
				sb.AppendLine(string.Format("    End If"));
			}
			sb.AppendLine("End Sub");
			sb.AppendLine();

			sb.AppendLine("Public Sub Run( ioList As IOList ) Implements ScriptInterface.Run");
			sb.AppendLine("End Sub");
			sb.AppendLine();

			sb.AppendLine("Public Sub CleanUp( ioList As IOList, success AS Boolean ) Implements ScriptInterface.CleanUp");
			foreach (InteractiveObject io in this.interactiveObjects)
			{
				// Each device is taken offline in its own Try, so one failure does not stop the
				// others.
				sb.AppendLine(string.Format("    Try"));
				sb.AppendLine(string.Format("       {0}.Online = False", Comply(io.Alias)));
				sb.AppendLine(string.Format("    Catch"));
				sb.AppendLine(string.Format("    End Try"));
			}
			sb.AppendLine("End Sub");
			sb.AppendLine();

			sb.AppendLine("End Class");

			System.IO.File.WriteAllText(path, sb.ToString(), Encoding);

			SetScriptFile(path);
		}

		/// <summary>
		/// The source is read from disk on every call, so compilation sees the saved file contents.
		/// </summary>
		private CompilerResults compileScript()
		{
			string[] sourceCode = { System.IO.File.ReadAllText(this.scriptFile, Encoding) };
			return CompileScript(sourceCode);
		}

		/// <summary>
		/// Compiles into an in-memory library; compile errors come back in CompilerResults.Errors
		/// rather than as exceptions.
		/// </summary>
		public static CompilerResults CompileScript(string[] sourceCode)
		{
			CodeDomProvider provider = new VBScriptCodeProvider();

			CompilerParameters parameters = new CompilerParameters();
			parameters.GenerateExecutable = false;
			parameters.GenerateInMemory = true;

			parameters.ReferencedAssemblies.Add("System.Windows.Forms.dll");
			parameters.ReferencedAssemblies.Add("System.dll");

			// The scripts see this program's types (ScriptInterface, IOList, the devices).
			parameters.ReferencedAssemblies.Add(typeof(ScriptInterface).Assembly.Location);

			CompilerResults results = provider.CompileAssemblyFromSource(parameters, sourceCode);

			return results;
		}

		/// <summary>
		/// Called from the worker thread; Invoke blocks it until the UI has shown the results, so
		/// console messages stay in order.
		/// </summary>
		private void AnalyzeResults(CompilerResults results)
		{
			if (scriptEditorUI.InvokeRequired)
			{
				scriptEditorUI.Invoke(new MethodInvoker(delegate
				{
					AnalyzeResultsDelegate(results);
				}));
			}
			else
			{
				AnalyzeResultsDelegate(results);
			}
		}

		/// <summary>
		/// Each error is highlighted at its line and column in the editor and its full text goes to
		/// the console's debug output.
		/// </summary>
		private void AnalyzeResultsDelegate(CompilerResults results)
		{
			if (results.Errors.Count > 0)
			{
				console.SetException("There is(are) compilation error(s):");

				foreach (CompilerError err in results.Errors)
				{
					scriptEditorUI.Highlight(err.Line, err.Column, Color.Tomato);
					console.SetDebug(err.ToString());
				}
			}
			else
			{
				scriptEditorUI.UnHighlight();
				console.SetComment("Compilation is successful.");
			}
		}

		/// <summary>
		/// Returns an instance of the first type, in GetTypes order, that implements an interface
		/// with this name (case-insensitive), created through its parameterless constructor; null
		/// when none match.
		/// </summary>
		private object findInterface(Assembly assembly, string name)
		{
			foreach (Type t in assembly.GetTypes())
			{
				if (t.GetInterface(name, true) != null)
				{
					return assembly.CreateInstance(t.FullName);
				}
			}
			return null;
		}

		public override Control ActivityUI
		{
			get
			{
				return scriptEditorUI;
			}
		}

		/// <summary>
		/// Null input throws; an object already present is not added again and the method returns
		/// null instead of a UI item.
		/// </summary>
		public InteractiveObjectItem Add(InteractiveObject io)
		{
			if (io == null)
			{
				throw new NullReferenceException();
			}

			if (!interactiveObjects.Contains(io))
			{
				interactiveObjects.Add(io);
				return scriptEditorUI.Add(io);
			}
			else return null;
		}

		/// <summary>
		/// The UI removal runs even when the object is not in the list.
		/// </summary>
		internal void Remove(InteractiveObject io)
		{
			if (interactiveObjects.Contains(io))
			{
				interactiveObjects.Remove(io);
			}

			scriptEditorUI.Remove(io);
		}

		/// <summary>
		/// Requests made while a compile or run is in progress are ignored.
		/// </summary>
		internal void TryCompileScript()
		{
			lock (_lock_)
			{
				if ((_scriptThread_ == null) || (!_scriptThread_.IsAlive))
				{
					_scriptThread_ = new Thread(compileScriptThread);
					// A single-threaded apartment is what Windows Forms and COM UI components
					// expect.
					_scriptThread_.SetApartmentState(ApartmentState.STA);
					_scriptThread_.Name = XmlTagName;
					_scriptThread_.Start();
				}
			}
		}

		internal void StartScript()
		{
			lock (_lock_)
			{
				if ((_scriptThread_ == null) || (!_scriptThread_.IsAlive))
				{
					_scriptThread_ = new Thread(runScript);
					_scriptThread_.SetApartmentState(ApartmentState.STA);
					_scriptThread_.Name = XmlTagName;
					_scriptThread_.Start();
				}
			}
		}

		/// <summary>
		/// Abort raises ThreadAbortException in the worker; runScript's catch and finally blocks
		/// still record it, call CleanUp and raise ScriptFinished.
		/// </summary>
		internal void AbortScript()
		{
			lock (_lock_)
			{
				if (_scriptThread_ != null)
				{
					_scriptThread_.Abort();
				}
			}
		}

		/// <summary>
		/// Same sequence as runScript up to and including compilation; ScriptStarted and
		/// ScriptFinished are raised on this worker thread.
		/// </summary>
		private void compileScriptThread()
		{
			console.SetDebug("======================================== START ");

			if (ScriptStarted != null)
			{
				ScriptStarted(this);
			}

			try
			{
				console.StateProperty.Set(IOStateLevels.WARNING, IOStateKeys.SCRIPT_RUNNING, "script running");

				IOList ioList = new IOList(interactiveObjects);

				CompilerResults results = compileScript();

				AnalyzeResults(results);

				if (results.Errors.Count > 0)
				{
					console.StateProperty.Set(IOStateLevels.ERROR, IOStateKeys.SCRIPT_RUNNING, "A compilation error occured");
					console.SetException("A compilation error occured");
				}
			}
			catch (Exception ex)
			{
				console.StateProperty.Set(IOStateLevels.ERROR, IOStateKeys.SCRIPT_RUNNING, ex.Message);
				console.SetException(ex.Message);
				console.SetDebug(ex.ToString());
			}
			finally
			{
				if (ScriptFinished != null)
				{
					ScriptFinished(this);
				}

				console.SetDebug("======================================== STOP ");
			}
		}


		/// <summary>
		/// Order: compile, report, find the entry type, clear device states, Initialize, Run, then
		/// CleanUp; a failure at any step ends with ScriptFinished and the STOP marker.
		/// </summary>
		private void runScript()
		{
			console.SetDebug("======================================== START ");

			if (ScriptStarted != null)
			{
				ScriptStarted(this);
			}

			try
			{
				console.StateProperty.Set(IOStateLevels.WARNING, IOStateKeys.SCRIPT_RUNNING, "script running");

				IOList ioList = new IOList(interactiveObjects);

				CompilerResults results = compileScript();

				AnalyzeResults(results);

				if (results.Errors.Count > 0)
				{
					console.StateProperty.Set(IOStateLevels.ERROR, IOStateKeys.SCRIPT_RUNNING, "A compilation error occured");
					console.SetException("A compilation error occured");
					return;
				}

				console.SetComment("Looking for entry points...");

				//get the public classes
				ScriptInterface scriptInterface = ((ScriptInterface)findInterface(results.CompiledAssembly, "ScriptInterface"));

				if (scriptInterface == null)
				{
					console.StateProperty.Set(IOStateLevels.ERROR, IOStateKeys.SCRIPT_RUNNING, "ScriptInterface not implemented");
					console.SetException("ScriptInterface not implemented");
					return;
				}

				console.SetComment("Starting devices...");

				//run entry point
				bool success = true;
				try
				{
					// States are cleared on every device but the console, which has just been set
					// to the running state.
					foreach (InteractiveObject io in interactiveObjects)
					{
						if (io != console)
						{
							io.ClearState();
						}
					}

					console.SetComment("Executing script...");
					// The script gets the instance title and the full script file path as its dir
					// argument.
					scriptInterface.Initialize(ioList, InstanceTitle, this.scriptFile);
					scriptInterface.Run(ioList);

					console.StateProperty.Set(IOStateLevels.NORMAL, IOStateKeys.SCRIPT_RUNNING, "Ready");
				}
				catch (Exception ex)
				{
					console.StateProperty.Set(IOStateLevels.ERROR, IOStateKeys.SCRIPT_RUNNING, ex.Message);
					console.SetException(ex.Message);
					console.SetDebug(ex.ToString());

					success = false;
				}
				finally
				{
					// CleanUp runs whenever the entry type was found, with success false if
					// Initialize or Run threw; an exception from CleanUp reaches the outer catch.
					scriptInterface.CleanUp(ioList, success);
				}
			}
			catch (Exception ex)
			{
				console.StateProperty.Set(IOStateLevels.ERROR, IOStateKeys.SCRIPT_RUNNING, ex.Message);
				console.SetException(ex.Message);
				console.SetDebug(ex.ToString());
			}
			finally
			{
				if (ScriptFinished != null)
				{
					ScriptFinished(this);
				}

				console.SetDebug("======================================== STOP ");
			}
		}

		/// <summary>
		/// Writes an optional script tag followed by a context element listing each device except
		/// the console by DisplayName.
		/// </summary>
		protected override void WriteXML(string dstFile, StreamWriter output)
		{
			// An editor with no script file yet saves only its devices.
			if (this.scriptFile != null)
			{
				string inputFileTag = XMLToolkit.FileToXML(System.IO.Path.GetDirectoryName(dstFile), this.scriptFile, "script");

				output.WriteLine(inputFileTag);
			}
			output.WriteLine("<context>");
			
			foreach (InteractiveObject io in this.interactiveObjects)
			{
				if (io != console)
				{
					// Escape replaces characters such as quotes and ampersands so the name stays a
					// valid attribute value.
					string deviceTag = String.Format("<device name=\"{0}\" />", System.Security.SecurityElement.Escape(io.DisplayName));
					output.WriteLine(deviceTag);
				}
			}

			output.WriteLine("</context>");
		}

		/// <summary>
		/// Only script and context elements are handled; other element names pass through
		/// unchanged.
		/// </summary>
		protected override void ReadXML(string srcFile, XmlReader input)
		{
			switch (input.Name)
			{
				case "script":
					string filePath = XMLToolkit.XMLToFile(System.IO.Path.GetDirectoryName(srcFile), input);
					SetScriptFile(filePath);
					break;

				case "context":
					// The subtree reader consumes the context element; Skip then moves the outer
					// reader past its end tag so the caller continues at the next sibling.
					XmlReader subReader = input.ReadSubtree();
					ImportContext(subReader);
					input.Skip(); //skip subree (like nothing happend)
					break;
			}
		}

		/// <summary>
		/// Each device element is looked up by DisplayName; an unknown name throws and stops the
		/// import, and devices already present are ignored by Add.
		/// </summary>
		private void ImportContext(XmlReader input)
		{
			while (input.Read())
			{
				if (input.NodeType == XmlNodeType.Element)
				{
					switch (input.Name)
					{
						case "device":
							string name = input.GetAttribute("name");
							InteractiveObject io = DeviceRegistry.FindDeviceByDisplayName(name);					
							if (io == null) throw new DeviceNotFoundException(string.Format("Import error: no device found with DisplayName=\"{0}\"", name));
							this.Add(io);
							break;
					}
				}
			}
		}

		public override string BaseTitle
		{
			get
			{
				if (this.scriptFile == null)
				{
					return "Script editor";
				}
				else
				{
					return Path.GetFileName(this.scriptFile);
				}
			}
		}

		protected override string XmlTagName
		{
			get
			{
				return ACTIVITY_NAME;
			}
		}

		public override bool MultipleInstancesAllowed
		{
			get
			{
				return true;
			}
		}

		public override string ActivityContext
		{
			get
			{
				return this.scriptFile;
			}
		}

		/// <summary>
		/// Closing is refused while the worker thread is alive.
		/// </summary>
		public override bool IsActivitySafeToClose
		{
			get
			{
				lock (_lock_)
				{
					if (_scriptThread_ != null)
					{
						if (_scriptThread_.IsAlive)
						{
							return false;
						}
					}
				}
				return true;
			}
		}

		public override bool IsActivitySafeToSwitch
		{
			get { return true; }
		}

		/// <summary>
		/// Aborts a live worker, stops the live feed loop, then removes every object, the console
		/// included, without a veto.
		/// </summary>
		public override void Dispose()
		{
			lock (_lock_)
			{
				if (_scriptThread_ != null)
				{
					if (_scriptThread_.IsAlive)
					{
						_scriptThread_.Abort();
					}
				}
			}

			_liveFeedEnabled_ = false;
			// Interrupt wakes the feed thread from its 250 ms sleep so it sees the cleared flag.
			_liveFeedThread_.Interrupt();
			_liveFeedThread_ = null;

			RemoveFromActivity(interactiveObjects.ToArray(), false);
		}

		/// <summary>
		/// In vetoable mode nothing is removed and the answer is false as soon as one given object
		/// belongs to this editor; otherwise each InteractiveObject is removed and the answer is
		/// true.
		/// </summary>
		public override bool RemoveFromActivity(object[] objects, bool vetoable)
		{
			if (vetoable)
			{
				foreach (object o in objects)
				{
					if (o is InteractiveObject)
					{
						if (interactiveObjects.Contains((InteractiveObject)o))
						{
							return false;
						}
					}
				}
				return true;
			}
			else
			{
				foreach (object o in objects)
				{
					if (o is InteractiveObject)
					{
						Remove((InteractiveObject)o);
					}
				}
				return true;
			}
		}

		public override bool TiedToAnObject
		{
			get
			{
				return false;
			}
		}

		internal void Suspend()
		{
			#pragma warning disable 618, 612
			if (_scriptThread_ != null) _scriptThread_.Suspend();
			#pragma warning restore 618, 612
			
		}

		internal void Resume()
		{
			#pragma warning disable 618, 612
			if (_scriptThread_ != null) _scriptThread_.Resume();
			#pragma warning restore 618, 612
		}

		private void SendString(string s)
		{
			// ASCII encoding turns any non-ASCII character into '?'.
			byte[] b = System.Text.Encoding.ASCII.GetBytes(s);
			lock(_sendLock_)
			{
				liveFeedClient.SendBytes(b, 0, b.Length);
			}
		}

		/// <summary>
		/// Serves one client at a time: it waits for a connection, greets it, forwards console
		/// events while the client is online, says goodbye, unsubscribes and waits for the next
		/// client.
		/// </summary>
		private void liveThread(object arg)
		{
			ScriptFeedServer server = ScriptFeedServer.GetInstance();

			while (_liveFeedEnabled_)
			{
				liveFeedClient = server.Accept();

				string s = string.Format("Starting \"{0}\" live feed...\r\n", this.InstanceTitle);
				SendString(s);

				// The subscriptions come after the greeting, so the client receives it before any
				// console message.
				console.StatusChanged += console_CommentChanged;
				console.CommentChanged += console_CommentChanged;
				console.DebugAdded += console_CommentChanged;
				console.ExceptionSet += console_CommentChanged;

				while (liveFeedClient.Online && _liveFeedEnabled_)
				{
					try
					{
						Thread.Sleep(250);
					}
					catch (ThreadInterruptedException)
					{

					}
				}

				// The goodbye is sent only when the loop ended because the feed was disabled; a
				// send failure is ignored and the client is marked offline either way.
				if (liveFeedClient.Online)
				{
					try
					{
						s = string.Format("Stopping \"{0}\" live feed.\r\n", this.InstanceTitle);
						SendString(s);
					}
					catch
					{

					}
					finally
					{
						liveFeedClient.Online = false;
					}
				}

				// Unsubscribing here keeps console events from being sent to a client that has
				// gone offline.
				console.StatusChanged -= console_CommentChanged;
				console.CommentChanged -= console_CommentChanged;
				console.DebugAdded -= console_CommentChanged;
				console.ExceptionSet -= console_CommentChanged;
			}
		}

		/// <summary>
		/// Shared handler for all four console events; each message is sent as one CRLF-terminated
		/// line.
		/// </summary>
		private void console_CommentChanged(string s)
		{
			string msg = string.Format("{0}\r\n", s);
			SendString(msg);
		}
	}

	/// <summary>
	/// One server instance is shared by every editor's live feed thread; the private constructor
	/// prevents others, and GetInstance sets it online on each call.
	/// </summary>
	internal class ScriptFeedServer : TcpServer
	{
		private static ScriptFeedServer uniqueInstance = new ScriptFeedServer();

		public static ScriptFeedServer GetInstance()
		{
			uniqueInstance.Online = true;
			return uniqueInstance;
		}

		private ScriptFeedServer()
		{

		}

		public override string Manufacturer
		{
			get { return "JM Concept"; }
		}

		public override string ProductDesignation
		{
			get { return "Script live feed server"; }
		}
	}
}
