/*
 * Hosts activities as tabs in a draggable tab control, beside an optional workspace panel, and
 * routes opening, closing, renaming and tab switching through prompts that can refuse. Each Create
 * method builds an activity and passes it to AddActivity, which registers it in the workspace when
 * allowed; OpenActivity and CreateActivityTab then find or make its tab and select it. Workspaces
 * are saved to a temporary file that is then copied over the target. They are loaded through a
 * PleaseWaitDialog that receives the loader, which clears everything first and uses Invoke to
 * create activities on the UI thread. The UI culture is chosen before InitializeComponent, and a
 * BackgroundWorker counts online devices once a second for the status bar.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;

using System.Xml;
using DrareNo;
using DrareNo.SETLINE2;
using System.IO;
using System.Globalization;

using SL2_ITF;

namespace DrareNo.SETLINE2
{
	public partial class MainWindow : Form 
	{
		/// <summary>
		/// Null unless the command line names a workspace; the null-checking paths then skip
		/// workspace registration and listener wiring.
		/// </summary>
		readonly Workspace workspace = null;
		readonly CommandLineArguments commandLineArguments;
		/// <summary>
		/// Tab index read from the "tabs" element of a loaded file. It is reset to -1 before each
		/// load and applied only after all activities are open.
		/// </summary>
		int _jit_selected_tab_ = -1;

		/// <summary>
		/// The order of SupportedCultures decides which culture DefaultCulture picks when several
		/// share a language.
		/// </summary>
		public static readonly CultureInfo EnglishCulture = new CultureInfo("en-US");
		public static readonly CultureInfo FrenchCulture = new CultureInfo("fr-FR");
		public static readonly CultureInfo SpanishCulture = new CultureInfo("es-ES");
		public static readonly CultureInfo[] SupportedCultures = new CultureInfo[] { EnglishCulture, FrenchCulture, SpanishCulture };
		/// <summary>
		/// Computed once by the DefaultCulture getter and reused afterwards.
		/// </summary>
		static CultureInfo defaultCulture = null;
		public static CultureInfo DefaultCulture
		{
			get
			{
				// Example: an installed UI culture of fr-CA has language "fr", which matches
				// FrenchCulture; an installed German culture matches nothing and keeps
				// EnglishCulture.
				if (defaultCulture == null)
				{
					defaultCulture = EnglishCulture;
					foreach (CultureInfo ci in SupportedCultures)
					{
						if (ci.TwoLetterISOLanguageName == System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName)
						{
							defaultCulture = ci;
							break;
						}
					}
				}
				return defaultCulture;
			}
		}

		/// <summary>
		/// Called by tabControl1_Selecting. It is never null, because both the constructor and the
		/// setter fall back to the default prompt.
		/// </summary>
		AskIfActivityIsSafeToSwitch currentAskIfActivityIsSafeToSwitchDelegate;

		/// <summary>
		/// Only DialogResult.Yes lets the switch proceed; any other result cancels the tab change.
		/// </summary>
		public delegate DialogResult AskIfActivityIsSafeToSwitch(
			Activity current,
			Activity next);

		/// <summary>
		/// Created after SetupUICulture, so it translates in the culture chosen at startup.
		/// </summary>
		private readonly TRANSLATIONS.Trad m_traduction;
		/// <summary>
		/// Written by the worker thread in backgroundWorker1_DoWork and read on the UI thread in
		/// backgroundWorker1_ProgressChanged.
		/// </summary>
		private int onlineCount = 0;
		/// <summary>
		/// Captured in MainWindow_Shown and restored by RestoreDefaultSize.
		/// </summary>
		private Size originalSize = new Size();

		/// <summary>
		/// Raised after a tab change is complete, so vetoed switches never reach subscribers.
		/// </summary>
		public event TabControlEventHandler SelectedActivityChanged;

		public MainWindow() : this(new CommandLineArguments()) { }
		
		public MainWindow(CommandLineArguments cla)
		{
			commandLineArguments = cla;

			DialogProvider.MainWindow = this;

			// BaseKey must be set before SetupUICulture, because that method reads the "language"
			// value under this key.
			string reg_root = string.Format("Software\\{0}\\{1}", BrandManager.GetString("COMPANY_NAME"), Setline2.AppTitle);
			RegistryToolkit.BaseKey = reg_root;

			currentAskIfActivityIsSafeToSwitchDelegate = new AskIfActivityIsSafeToSwitch(DefaultAskIfActivityIsSafeToSwitch);

			// Runs before InitializeComponent, because ComponentResourceManager loads resources
			// for the current UI culture, so the designer texts come out in the chosen language.
			SetupUICulture();
			
			InitializeComponent();

			m_traduction = new TRANSLATIONS.Trad(Thread.CurrentThread.CurrentUICulture);
			
			// These handlers are detached and, if the close is refused, reattached in
			// MainWindow_FormClosing.
			tabControl1.Selected += new TabControlEventHandler(tabControl1_Selected);
			tabControl1.Selecting += new TabControlCancelEventHandler(tabControl1_Selecting);

			Version version = new Version(Application.ProductVersion);
			Text = string.Format("{0} {1}.{2}-{3}", Setline2.AppTitle, version.Major, version.Minor, version.Build);

			// Without a workspace the left panel collapses. CheckIfActivityCanBeAdded then always
			// refuses registration, but activities can still be opened as tabs.
			if (commandLineArguments.HasWorkspace)
			{
				workspace = new Workspace();
				workspace.Dock = DockStyle.Fill;
				splitContainer1.Panel1.Controls.Add(workspace);
				// No tabs exist yet, so KillTabPages closes an empty list without prompting, and
				// the workspace and device registry are emptied.
				ClearWorkspace();
			}
			else
			{
				splitContainer1.Panel1Collapsed = true;
			}

			// Starts the online-status poll that loops until cancellation is requested.
			backgroundWorker1.RunWorkerAsync();

			Disposed += new EventHandler(MainWindow_Disposed);
		}

		/// <summary>
		/// A non-empty culture on the command line overrides the registry "language" value. The
		/// value must equal a supported culture's two-letter language: "es" selects SpanishCulture,
		/// while "de" or an empty value falls through to DefaultCulture.
		/// </summary>
		private void SetupUICulture()
		{
			string language = (string)RegistryToolkit.ReadValue("language");
			if (!string.IsNullOrEmpty(commandLineArguments.Culture))
			{
				language = commandLineArguments.Culture;
			}
			if (!string.IsNullOrEmpty(language))
			{
				foreach (CultureInfo ci in SupportedCultures)
				{
					if (ci.TwoLetterISOLanguageName == language)
					{
						Thread.CurrentThread.CurrentUICulture = ci;
						Console.Out.WriteLine("SetupUICulture: \"language\" forced to " + language + " in " + RegistryToolkit.BaseKey);
						return;
					}
				}
			}
			else
			{
				Console.Out.WriteLine("SetupUICulture: \"language\" key not defined in " + RegistryToolkit.BaseKey);
			}
			// Reached when no language is set or when the requested one is not supported.
			Thread.CurrentThread.CurrentUICulture = DefaultCulture;
			Console.Out.WriteLine("SetupUICulture: DefaultCulture set to " + DefaultCulture.TwoLetterISOLanguageName);
		}

		private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (WorkspaceSettingsDialog settings = new WorkspaceSettingsDialog(workspace))
			{
				settings.ShowDialog();
			}
		}

		/// <summary>
		/// Saves in place only when the current path still exists on disk; otherwise it prompts for
		/// a file name.
		/// </summary>
		private void saveWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// FileStatus is null when no workspace is loaded. File.Exists is false for null, so
			// saving falls back to Save As.
			string filename = FileStatus;
			if (!File.Exists(filename))
			{
				// sauvegarde des configurations as
				saveAsToolStripMenuItem_Click(sender, e);
			}
			else
			{
				SaveWorkspaceTo(filename);
			}
		}

		private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				sfd.Filter = "Workspace file (*.xml)|*.xml|All files (*.*)|*.*";
				if (sfd.ShowDialog() == DialogResult.OK)
				{
					string filename = sfd.FileName;
					SaveWorkspaceTo(filename);
				}
			}
		}

		/// <summary>
		/// .jmw files are zip archives that LoadWorkspaceFrom_delegate extracts before reading the
		/// XML inside.
		/// </summary>
		private void openWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog ofd = new OpenFileDialog())
			{
				ofd.Filter = "Workspace file (*.xml;*.jmw)|*.xml;*.jmw|All files (*.*)|*.*";
				if (ofd.ShowDialog() == DialogResult.OK)
				{
					string filename = ofd.FileName;
					LoadWorkspaceFrom(filename);
				}
			}
		}

		/// <summary>
		/// Disposes the workspace together with the form when one was created.
		/// </summary>
		private void MainWindow_Disposed(object sender, EventArgs e)
		{
			if (workspace != null)
			{
				workspace.Dispose();
			}
		}

		/// <summary>
		/// The selection handlers are detached first, so closing tabs during shutdown neither
		/// prompts about switching nor raises SelectedActivityChanged.
		/// </summary>
		private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			Console.Out.WriteLine("Excecute MainWindow_FormClosing()");
			tabControl1.Selecting -= new TabControlCancelEventHandler(tabControl1_Selecting);
			tabControl1.Selected -= new TabControlEventHandler(tabControl1_Selected);

			// If the close prompt is refused, no activity has been closed, the handlers are
			// restored and the form stays open.
			if (!KillTabPages(tabControl1.TabPages))
			{
				Console.Out.WriteLine("The closing of the application has been cancelled.");
				e.Cancel = true;
				tabControl1.Selecting += new TabControlCancelEventHandler(tabControl1_Selecting);
				tabControl1.Selected += new TabControlEventHandler(tabControl1_Selected);
			}
			else
			{
				if (workspace != null)
				{
					// The workspace and devices are shut down only after every activity tab has
					// been accepted for closing.
					workspace.CloseActivity();
				}
				DeviceProvider.Exit();
			}
		}

		private void dashboardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CreateScriptDashboard();
		}

		void tabControl1_Selected(object sender, TabControlEventArgs e)
		{
			if (this.SelectedActivityChanged != null)
			{
				this.SelectedActivityChanged(sender, e);
			}
		}

		/// <summary>
		/// The activity being left is taken from PreviouslySelected. The next activity is passed as
		/// null when the target page is not an ActivityTab, and the prompt is shown only when the
		/// current activity reports that switching is not safe.
		/// </summary>
		void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
		{
			ActivityTab tab = e.TabPage as ActivityTab;

			if (tabControl1.PreviouslySelected != null)
			{
				if (tabControl1.PreviouslySelected is ActivityTab)
				{
					ActivityTab current = tabControl1.PreviouslySelected as ActivityTab;

					if (!current.Activity.IsActivitySafeToSwitch)
					{
						DialogResult really = this.currentAskIfActivityIsSafeToSwitchDelegate(current.Activity, tab == null ? null : tab.Activity);
						if (really != DialogResult.Yes)
						{
							e.Cancel = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Virtual, so a derived window can override the default prompt; callers can also replace
		/// it through AskIfActivityIsSafeToSwitchDelegate.
		/// </summary>
		protected virtual DialogResult DefaultAskIfActivityIsSafeToSwitch(
			Activity current, Activity next)
		{
			DialogResult really = MessageBox.Show(
				TRANSLATIONS.Trad.GetString("APP_NOT_SAFE_TO_SWITCH_DETAILS"),
				TRANSLATIONS.Trad.GetString("APP_NOT_SAFE_TO_SWITCH_CAPTION"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            return really;
		}

		/// <summary>
		/// Write-only. Assigning null restores DefaultAskIfActivityIsSafeToSwitch.
		/// </summary>
		public AskIfActivityIsSafeToSwitch AskIfActivityIsSafeToSwitchDelegate
		{
			set
			{
				if (value == null)
				{
					currentAskIfActivityIsSafeToSwitchDelegate = new AskIfActivityIsSafeToSwitch(DefaultAskIfActivityIsSafeToSwitch);
				}
				else
				{
					currentAskIfActivityIsSafeToSwitchDelegate = value;
				}
			}
		}

		void tabControl1_Click(object sender, EventArgs e)
		{
			// The cast relies on Click carrying MouseEventArgs, which the tab control supplies for
			// mouse clicks.
			MouseEventArgs me = (MouseEventArgs)e;

			// Only a right click over a tab header opens the tab menu at the cursor; Rename is
			// enabled only when that tab holds an activity.
			if (me.Button == MouseButtons.Right)
			{
				for (int index = 0; index < tabControl1.TabCount; index++)
				{
					if (tabControl1.GetTabRect(index).Contains(me.Location))
					{
						if (tabControl1.TabPages[index] is ActivityTab)
						{
							renameThisActivityToolStripMenuItem.Enabled = true;
						}
						else
						{
							renameThisActivityToolStripMenuItem.Enabled = false;
						}
						tabsContextMenuStrip.Show(tabControl1, me.Location);
					}
				}
			}
		}

		/// <summary>
		/// Collects the activities of all ActivityTab pages and closes them in kill mode, so they
		/// are disposed. Plain pages are not touched, and an empty collection returns true.
		/// </summary>
		bool KillTabPages(TabControl.TabPageCollection tpc)
		{
			List<Activity> el = new List<Activity>();
			foreach (TabPage tabPage in tpc)
			{
				if (tabPage is ActivityTab)
				{
					ActivityTab tab = (ActivityTab)tabPage;
					el.Add(tab.Activity);
				}
			}
			return CloseActivities(el.ToArray(), true);
		}

		public bool CloseActivity(Activity a)
		{
			return CloseActivities(new Activity[] { a }, false);
		}

		/// <summary>
		/// Safety is checked for the whole list before anything closes, so one unsafe activity
		/// raises a single prompt for all of them, and No closes none.
		/// </summary>
		bool CloseActivities(Activity[] list, bool closeToKill)
		{
			bool allCanBeClosedSafely = true;
			foreach (Activity a in list)
			{
				// &= evaluates IsActivitySafeToClose on every activity without stopping at the
				// first false.
				allCanBeClosedSafely &= a.IsActivitySafeToClose;
			}

			if (!allCanBeClosedSafely)
			{
				DialogResult really = MessageBox.Show(
					TRANSLATIONS.Trad.GetString("APP_NOT_SAFE_TO_CLOSE_DETAILS"),
					TRANSLATIONS.Trad.GetString("APP_NOT_SAFE_TO_CLOSE_CAPTION"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				if (really == DialogResult.No)
				{
					return false;
				}
			}

			foreach (Activity a in list)
			{
				if (a is IWorkspaceEventsListener && workspace != null)
				{
					workspace.RemoveWorkspaceEventsListener((IWorkspaceEventsListener) a);
				}

				ActivityTab tab = FindActivityTab(a);
				if (tab != null)
				{
					// Tab removal is queued with BeginInvoke and runs after the current handler
					// returns. In kill mode the activity itself is disposed right away, before its
					// tab is removed.
					tabControl1.BeginInvoke((MethodInvoker)delegate()
					{
						tabControl1.TabPages.Remove(tab);
						tab.Dispose();
					});
				}
				// CloseActivity passes false, so a single closed activity stays alive;
				// RemoveActivity decides afterwards whether to dispose it.
				if (closeToKill)
				{
					a.Dispose();
				}
			}
			return true;
		}

		/// <summary>
		/// Plain pages are removed directly, without any safety prompt.
		/// </summary>
		private void closeThisTabToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TabPage tp = tabControl1.SelectedTab;
			if (tp is ActivityTab)
			{
				ActivityTab tab = (ActivityTab)tp;
				CloseActivity(tab.Activity);
			}
			else
			{
				tabControl1.TabPages.Remove(tp);
			}
		}

		private void renameThisActivityToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TabPage tp = tabControl1.SelectedTab;

			if (tp is ActivityTab)
			{
				ActivityTab tab = (ActivityTab)tp;

				using (TextInputDialog tid = DialogProvider.CreateTextInputDialog(
					"Rename activity",
					"Enter the name of the activity"))
				{
					// Only the tab text changes on OK; the activity's InstanceTitle stays
					// unchanged.
					tid.Input = tab.Activity.InstanceTitle;
					tid.ShowDialog();
					if (tid.IsOK)
					{
						tab.Text = tid.Input;
					}
				}
			}
		}

		/// <summary>
		/// Matches by reference, so an equal but distinct activity object is not found.
		/// </summary>
		public ActivityTab FindActivityTab(Activity a)
		{
			foreach (TabPage tabPage in tabControl1.TabPages)
			{
				if (tabPage is ActivityTab)
				{
					ActivityTab tab = tabPage as ActivityTab;

					if (tab.Activity == a)
					{
						return tab;
					}
				}
			}
			return null;
		}

		public TabPage SelectedTab
		{
			get
			{
				return tabControl1.SelectedTab;
			}
		}

		public Activity SelectedActivity
		{
			get
			{
				ActivityTab at = SelectedTab as ActivityTab;
				if (at==null) 
				{ 
					return null; 
				}
				return at.Activity;                
			}
		}

		public bool IsOpened(Activity a)
		{
			return ((FindActivityTab(a) != null) ? true : false);
		}

		/// <summary>
		/// Refuses registration when there is no workspace, when this very object is already in the
		/// workspace or open, or when a single-instance activity already has a twin with the same
		/// BaseTitle and ActivityContext in the workspace or the tabs.
		/// </summary>
		bool CheckIfActivityCanBeAdded(Activity a)
		{
			if (workspace == null)
			{
				return false;
			}

			if (workspace.Exists(a))
			{
				return false;
			}
			if (IsOpened(a))
			{
				return false;
			}
			if (!a.MultipleInstancesAllowed)
			{
				List<Activity> wsa = workspace.FindActivities(a.BaseTitle, a.ActivityContext);
				if (wsa.Count > 0)
				{
					return false;
				}
				List<Activity> opa = FindActivities(a.BaseTitle, a.ActivityContext);
				if (opa.Count > 0)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Refused and object-tied activities still go to OpenActivity, where a single-instance
		/// duplicate that is already open is redirected to its twin's tab.
		/// </summary>
		public ActivityTab AddActivity(Activity a)
		{
			if (CheckIfActivityCanBeAdded(a))
			{
				if (!a.TiedToAnObject)
				{
					workspace.Add(a);
				}
			}
			return OpenActivity(a);
		}

		/// <summary>
		/// Unless the activity is tied to an object, or a single-instance twin of it is open, it
		/// must already be in the workspace when one exists, otherwise this throws.
		/// </summary>
		private ActivityTab CreateActivityTab(Activity a)
		{
			// An activity that already has a tab is returned unchanged and gets no second tab.
			ActivityTab tab = FindActivityTab(a);
			if (tab != null)
			{
				return tab;
			}

			// Example: opening a second single-instance activity with the same title and context
			// as an open one returns the open one's tab, and the new object stays without a tab.
			// Two open twins break the single-instance rule, and the method throws.
			if (!a.MultipleInstancesAllowed)
			{
				List<Activity> opa = FindActivities(a.BaseTitle, a.ActivityContext);
				if (opa.Count == 1)
				{
					a = opa[0];
					return FindActivityTab(a);
				}
				else if (opa.Count > 1)
				{
					throw new Exception("Flaw!!");
				}
			}

			// Activities that are not tied to an object must already be registered, so
			// AddActivity's registration has to come before this call.
			if (!a.TiedToAnObject)
			{
				if (workspace != null)
				{
					if (!workspace.Exists(a))
					{
						throw new Exception("Cannot open activity");
					}
				}
			}

			tab = new ActivityTab(a);

			tabControl1.TabPages.Add(tab);

			// Mirrors the listener removal in CloseActivities, so a closed activity stops
			// receiving workspace events.
			if (a is IWorkspaceEventsListener && workspace != null)
			{
				workspace.AddWorkspaceEventsListener((IWorkspaceEventsListener) a);
			}
			return tab;
		}

		public ActivityTab OpenActivity(Activity a)
		{
			// The returned tab may belong to an existing twin, so the tab's own activity is
			// brought to the front rather than a.
			ActivityTab tab = CreateActivityTab(a);
			if (tab != null)
			{
				BringActivityToFront(tab.Activity);
			}
			else
			{
				throw new Exception("Failed");
			}
			return tab;
		}

		/// <summary>
		/// The activity is closed first, then unregistered and disposed. Object-tied activities are
		/// only closed, neither removed nor disposed here.
		/// </summary>
		public void RemoveActivity(Activity a)
		{
			// Refused at the close prompt, the activity stays open and in the workspace.
			if (!CloseActivity(a))
			{
				return;
			}
			if (!a.TiedToAnObject)
			{
				if (workspace != null)
				{
					workspace.Remove(a);
				}
				a.Dispose();
			}
		}

		/// <summary>
		/// Throws ArgumentException when no tab holds the activity. When called off the UI thread
		/// it selects the tab through Invoke, as happens while a workspace loads.
		/// </summary>
		public void BringActivityToFront(Activity a)
		{
			if (a == null) 
			{ 
				throw new NullReferenceException(); 
			}

			ActivityTab tab = FindActivityTab(a);
			if (tab == null) 
			{
				throw new ArgumentException(
					String.Format(
						"Activity \"{0} (:{1})\" of type \"{2}\" not found in tabs",
						a.InstanceTitle, a.BaseTitle, a.GetType().Name
					)
				);
			}
			if (tabControl1.InvokeRequired)
			{
				tabControl1.Invoke((MethodInvoker)delegate()
				{
					tabControl1.SelectTab(tab); 
				});
			}
			else
			{
				tabControl1.SelectTab(tab);
			}
		}

		/// <summary>
		/// Both the base title and the instance title must match exactly.
		/// </summary>
		public ActivityTab FindActivityTab(string activityName, string activityTitle)
		{
			foreach (TabPage tabPage in tabControl1.TabPages)
			{
				if (tabPage is ActivityTab)
				{
					ActivityTab tab = tabPage as ActivityTab;

					if (tab.Activity.BaseTitle == activityName 
						&& tab.Activity.InstanceTitle == activityTitle)
					{
						return tab;
					}
				}
			}
			return null;
		}

		public List<Activity> FindActivities()
		{
			return FindActivities(null, null);
		}

		/// <summary>
		/// A null name or context matches anything, so FindActivities(null, null) returns every
		/// open activity in tab order.
		/// </summary>
		public List<Activity> FindActivities(string name, string context)
		{
			List<Activity> list = new List<Activity>();
			foreach (TabPage tabPage in tabControl1.TabPages)
			{
				if (tabPage is ActivityTab)
				{
					ActivityTab tab = tabPage as ActivityTab;

					if (name != null)
					{
						if (tab.Activity.BaseTitle != name)
						{
							continue;
						}
					}
					if (context != null)
					{
						if (tab.Activity.ActivityContext != context)
						{
							continue;
						}
					}

					list.Add(tab.Activity);
				}
			}
			return list;
		}

		/// <summary>
		/// Looks for an existing dashboard in the workspace, using ACTIVITY_NAME as the context
		/// filter with any base title, and brings that one forward instead of creating another.
		/// </summary>
		public ScriptDashboard CreateScriptDashboard()
		{
			// refuser si le tableau de bord est déjà ouvert
			List<Activity> ads = workspace.FindActivities(null, ScriptDashboard.ACTIVITY_NAME);
			if (ads.Count > 0)
			{
				ScriptDashboard sd = (ScriptDashboard)ads[0];
				BringActivityToFront(sd);
				return sd;
			}

			ScriptDashboard dashboard = new ScriptDashboard(tabControl1);
			AddActivity(dashboard);
			return dashboard;
		}

        /// <summary>
        /// Like every Create method here, this sends the new activity through AddActivity, so
        /// single-instance and registration rules apply. The new object is returned even when an
        /// existing twin's tab was brought forward instead.
        /// </summary>
        public DummyActivity CreateDummy()
        {
            DummyActivity dummy = new DummyActivity();
            AddActivity(dummy);
            return dummy;
        }

		public DocBrowser CreateBrowser()
		{
			DocBrowser db = new DocBrowser();
			AddActivity(db);
			return db;
		}

		public DocBrowser CreateBrowser(string path)
		{
			DocBrowser db = new DocBrowser(path);
			AddActivity(db);
			return db;
		}

		public FacadeEditor CreateFacadeEditor()
		{
			FacadeEditor fe = new FacadeEditor();
			AddActivity(fe);
			return fe;
		}

		public ModbusMaster CreateModbusMaster()
		{
			ModbusMaster mm = new ModbusMaster();
			AddActivity(mm);
			return mm;
		}

		public CalibrationUtility CreateCalibrationUtility()
		{
			CalibrationUtility cu = new CalibrationUtility();
			AddActivity(cu);
			return cu;
		}

		public StreamSink CreateStreamSink()
		{
			StreamSink ss = new StreamSink();
			AddActivity(ss);
			return ss;
		}

		public LcdStream CreateLcdStream()
		{
			LcdStream ss = new LcdStream();
			AddActivity(ss);
			return ss;
		}

		public FacadeViewer CreateFacadeViewer(InteractiveObject io, string facadeName)
		{
			FacadeViewer fv = new FacadeViewer(io, facadeName);
			AddActivity(fv);
			return fv;
		}

		public FacadeViewer CreateFacadeViewer(string facadeFile)
		{
			FacadeViewer fv = new FacadeViewer(facadeFile);
			AddActivity(fv);
			return fv;
		}

		public ScriptEditor CreateScriptEditor()
		{
			ScriptEditor se = new ScriptEditor();
			AddActivity(se);
			return se;
		}

		public ScriptEditor CreateScriptEditor(string scriptPath)
		{
			ScriptEditor se = new ScriptEditor(scriptPath);
			AddActivity(se);
			return se;
		}

		/// <summary>
		/// Asks each open activity in tab order to drop the given objects. The first refusal
		/// returns false at once, so later activities are never asked while earlier ones have
		/// already acted; with no activity tabs it returns true.
		/// </summary>
		public bool RemoveFromActivities(object[] objects, bool vetoable)
		{
			foreach(TabPage tab in tabControl1.TabPages)
			{
				if (tab is ActivityTab)
				{
					ActivityTab at = tab as ActivityTab;
					Activity a = at.Activity;
					if (!a.RemoveFromActivity(objects, vetoable))
					{
						return false;
					}
				}
			}

			return true;
		}

		public ImageList DeviceImages
		{
			get
			{
				return deviceImages;
			}
		}

		public Workspace Workspace
		{
			get
			{
				return workspace;
			}
		}

		/// <summary>
		/// False, with nothing cleared, when the close prompt is refused.
		/// </summary>
		public bool ClearWorkspace()
		{
			if (!KillTabPages(tabControl1.TabPages))
			{
				return false;
			}
			// The workspace and device registry are cleared only after every tab has closed.
			workspace.Clear();
			DeviceRegistry.UnregisterAll();
			return true;
		}

		/// <summary>
		/// Extracts the archive into a new randomly named folder under the temp path and returns
		/// the first .xml file found at its top level, comparing the extension without case. It
		/// returns null when there is none.
		/// </summary>
		string UnpackWorkspace(string zipFile)
		{
			string tempFolderPath = Path.GetTempPath();
			string filename = Path.GetRandomFileName();
			string outputPath = Path.Combine(tempFolderPath, filename);
			DirectoryInfo di = Directory.CreateDirectory(outputPath);

			// The extracted folder is kept until the application exits. The extracted path stays
			// in use as the workspace source path.
			Application.ApplicationExit += new EventHandler(
				delegate(object sender, EventArgs e)
				{
					Directory.Delete(outputPath, true);
				}
			);

			using(Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(zipFile))
			{
				// The target folder is freshly created, so Throw only fires when the archive
				// itself holds conflicting entries.
				zip.ExtractAll(outputPath, Ionic.Zip.ExtractExistingFileAction.Throw);
			}

			string[] ss = Directory.GetFiles(outputPath);
			foreach (string s in ss)
			{
				string ext = Path.GetExtension(s);
				if (String.Compare(ext, ".xml", true) == 0)
				{
					return s;
				}
			}
			return null;
		}

		void LoadWorkspaceFrom_delegate(object arg)
		{
			XmlReader subtr;

			string path = (string)arg;

			string ext = Path.GetExtension(path);
			if (String.Compare(ext, ".jmw", true) == 0)
			{
				// From here on, the extracted XML path serves as the source file passed to every
				// loader.
				path = UnpackWorkspace(path);
			}

			FileStream fw;
			try
			{
				// Only a missing file is reported and ends the load; other I/O errors propagate to
				// the caller.
				fw = File.Open(path, FileMode.Open, FileAccess.Read);
			}
			catch (FileNotFoundException)
			{
				MessageBox.Show(path, "File not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Decoded as UTF-16, the same encoding SaveWorkspaceTo writes.
			StreamReader sr = new StreamReader(fw, Encoding.Unicode);
			XmlReader xr = XmlReader.Create(sr);

			// The file is opened before clearing, so a missing file leaves the current workspace
			// intact; refusing the close prompt also leaves it intact and releases the file.
			if (!ClearWorkspace())
			{
				fw.Close();
				return;
			}
			_jit_selected_tab_ = -1;

			bool skipped = false;
			// Skip already moves to the next node, which Read would pass over.
			while (skipped ? !xr.EOF : xr.Read())
			{
				skipped = false;
				if (xr.NodeType == XmlNodeType.Element)
				{
					switch (xr.Name)
					{
						// Each handled section is read through its own subtree reader and then
						// skipped as a whole, so nested elements are never seen by this loop.
						case "window":
							subtr = xr.ReadSubtree();
							subtr.Read();
							LoadMainWindowSettings(path, subtr);
							xr.Skip();
							skipped = true;
							break;
						case "workspace":
							subtr = xr.ReadSubtree();
							subtr.Read();
							workspace.ActivityFromXML(path, subtr);
							xr.Skip();
							skipped = true;
							break;
						case "activities":
							subtr = xr.ReadSubtree();
							// Invoke makes this thread wait while the activities are built and
							// added to tabs on the UI thread.
							this.Invoke((MethodInvoker)delegate
							{
								LoadAndOpenActivities(path, subtr);
							});
							xr.Skip();
							skipped = true;
							break;
						default:
							break;
					}
				}
			}

			fw.Close();

			// An archive's extracted copy is deleted at exit, so Save asks for a file of its own.
			FileStatus = path == (string)arg ? path : null;

			// Records the path originally chosen, so the archive appears in the recent list rather
			// than its extracted XML.
			UpdateMostRecentlyUsedWorkspaces(arg as string);

			// Applied only after all activities are open, and only when the stored index lies
			// within the current tab count.
			if (_jit_selected_tab_ >= 0 && _jit_selected_tab_ < tabControl1.TabCount)
			{
				this.Invoke((MethodInvoker)delegate
				{
					tabControl1.SelectedIndex = _jit_selected_tab_;
				});
			}
		}

		public void LoadWorkspaceFrom(string path)
		{
			PleaseWaitDialog pwd = new PleaseWaitDialog(
				new ParameterizedThreadStart(LoadWorkspaceFrom_delegate),
				"please wait",
				this
			);
			pwd.Execute(path);
		}

		/// <summary>
		/// Writes to a temporary file and copies it over the target only when writing succeeded, so
		/// a failure leaves the existing file untouched. FileStatus and the recent list change only
		/// after the copy succeeds, and the temporary file is deleted in every case.
		/// </summary>
		public void SaveWorkspaceTo(string path)
		{
            // GetTempFileName already creates the empty file, which is why FileMode.Open is used
            // below.
            string temp = Path.GetTempFileName();

			try
			{
				using (FileStream fw = File.Open(temp, FileMode.Open, FileAccess.Write))
				{
					using (StreamWriter sw = new StreamWriter(fw, Encoding.Unicode))
					{
						sw.WriteLine("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>");
						sw.WriteLine("<setline2>");
						SaveMainWindowSettings(path, sw);
						workspace.ActivityToXML(path, sw);
						SaveOpenedActivities(path, sw);
						sw.WriteLine("</setline2>");
						// Closing explicitly flushes the writer before the copy below reads the
						// file.
						sw.Close();
					}
				}

                File.Copy(temp, path, true);

                FileStatus = path;

				UpdateMostRecentlyUsedWorkspaces(path);
			}
			finally
			{
                File.Delete(temp);
			}
		}

		/// <summary>
		/// Reads registry slots 1 to 5 and packs the values that exist to the front. Example: only
		/// slots 1 and 3 set gives [v1, v3, null, null, null]; the array always has five entries.
		/// </summary>
		public static string[] ReadMostRecentlyUsedWorkspaces()
		{
			string[] list = new string[5];

			int writeIndex = 0;
			for (int keyIndex = 1; keyIndex <= 5; keyIndex++)
			{
				string key = RegistryToolkit.KeyForMostRecentlyUsedWorkspace(keyIndex);
				string value = (string)RegistryToolkit.ReadValue(key);

				if (value != null)
				{
					list[writeIndex++] = value;
				}
			}

			return list;
		}

		/// <summary>
		/// Null paths are ignored. A listed path swaps places with the first entry, so saving C in
		/// [A, B, C] gives [C, B, A]; a new path shifts everything down and drops the fifth, so F
		/// with [A, B, C, D, E] gives [F, A, B, C, D].
		/// </summary>
		void UpdateMostRecentlyUsedWorkspaces(string path)
		{
			if (path == null)
			{
				return;
			}

			int foundIndex = -1;

			string[] list = ReadMostRecentlyUsedWorkspaces();
			for (int index = 0; index < 5; index++)
			{
				if (list[index] != null)
				{
					// Exact, case-sensitive comparison; paths that differ only in case count as
					// different entries.
					if (list[index] == path)
					{
						foundIndex = index; 
					}
				}
			}

			if (foundIndex != -1)
			{
				// swap list[0] and list[foundIndex]
				list[foundIndex] = list[0];
				list[0] = path;
			}
			else
			{
				for (int index = (list.Length - 1); index >= 1; index--)
				{
					list[index] = list[index - 1];
				}
				list[0] = path;
			}

			// All five slots are rewritten, including empty ones.
			for (int index = 0; index < 5; index++)
			{
				RegistryToolkit.WriteValue(
					RegistryToolkit.KeyForMostRecentlyUsedWorkspace(index + 1), list[index]);
			}
		}

		/// <summary>
		/// Runs on the loading thread, so the splitter change is queued to the UI thread with
		/// BeginInvoke.
		/// </summary>
		void LoadMainWindowSettings(string srcFile, XmlReader input)
		{
			while (input.Read())
			{
				if (input.NodeType == XmlNodeType.Element)
				{
					switch (input.Name)
					{
						case "splitter":
						{
							string location = input.GetAttribute("location");
							if (location != null)
							{
								// The location is a percentage of the width: "30" with a width of
								// 1000 gives a distance of 300. double.Parse uses the current
								// culture.
								double distance =
									double.Parse(location) * splitContainer1.Width / 100.0;
								splitContainer1.BeginInvoke((MethodInvoker)delegate { splitContainer1.SplitterDistance = (int) distance; } );
							}
							break;
						}
						case "tabs":
						{
							string selected = input.GetAttribute("selected");
							if (selected != null)
							{
								_jit_selected_tab_ = int.Parse(selected);
							}
							break;
						}
						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// Each "activity" element is mapped by its name attribute to a new instance, filled from
		/// its subtree and added. A failure shows a message and moves on to the next, while an
		/// unknown name throws and stops the rest.
		/// </summary>
		void LoadAndOpenActivities(string srcFile, XmlReader reader)
		{
			List<Activity> done = new List<Activity>();

			while (reader.ReadToFollowing("activity"))
			{
				string t = reader.GetAttribute("name");
				Activity a = null;

				// "welcome" entries are skipped, because SaveOpenedActivities never writes a
				// Welcome activity. A CAN dispatcher page is reopened from its device.
				switch (t)
				{
					case "lcd_stream": 
                        a = new LcdStream(); 
                        break;
					case "calibration_utility": 
                        a = new CalibrationUtility(); 
                        break;
					case "modbus_master": 
                        a = new ModbusMaster(); 
                        break;
					case "welcome": 
                    case "can_dispatcher": 
                        continue; 
                    case "stream_sink": 
                        a = new StreamSink(); 
                        break;
                    case "dummy_activity": 
                        a = new DummyActivity(); 
                        break;
                    case "script_editor": 
                        a = new ScriptEditor(); 
                        break;
					case "script_dashboard": 
                        a = new ScriptDashboard(tabControl1); 
                        break;
					case "facade_editor": 
                        a = new FacadeEditor(); 
                        break;
					case "facade_viewer": 
                        a = new FacadeViewer(); 
                        break;
					case "doc_browser": 
                        a = new DocBrowser(); 
                        break;
					default: 
                        throw new InvalidOperationException("unknown activity: " + t);
				}

				try
				{
					XmlReader subtr = reader.ReadSubtree();
					a.ActivityFromXML(srcFile, subtr);
					AddActivity(a);
					done.Add(a);
				}
				catch (Exception ex)
				{
					StringBuilder message = new StringBuilder();
	
					message.AppendFormat("Failed to open the {0} activity", a.BaseTitle).AppendLine();
					message.AppendFormat("Reason: {0}", ex.Message);

					MessageBox.Show(
						message.ToString(),
						"Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			// FinalizeXML runs only for activities that were added successfully, and only after
			// all of them are loaded.
			foreach (Activity a in done)
			{
				a.FinalizeXML();
			}
		}

		void SaveMainWindowSettings(string dstFile, StreamWriter output)
		{
			output.WriteLine("<window>");
			// Saved as a rounded percentage of the width: a distance of 300 in a width of 1000 is
			// written as "30".
			double distance = (splitContainer1.SplitterDistance * 100.0) / splitContainer1.Width;
			output.WriteLine("<splitter location=\"" + distance.ToString("F0") + "\" />");
			// The index counts the saved activities only: the Welcome activity is not saved.
			int selected = FindActivities().FindAll(a => !(a is Welcome)).IndexOf(SelectedActivity);
			output.WriteLine("<tabs selected=\"" + selected.ToString() + "\" />");
			output.WriteLine("</window>");
		}

		/// <summary>
		/// Mutates list1 and returns it, appending only those entries of list2 that it does not
		/// already contain.
		/// </summary>
		List<Activity> Merge(List<Activity> list1, List<Activity> list2)
		{
			foreach (Activity a in list2)
			{
				if (!list1.Contains(a))
				{
					list1.Add(a);
				}
			}

			return list1;
		}

		void SaveOpenedActivities(string dstFile, StreamWriter output)
		{
			output.WriteLine("<activities>");
			List<Activity> l1 = FindActivities();
			List<Activity> l2 = workspace.FindActivities();
			// Open activities come first in tab order, followed by workspace-only activities, so
			// an activity that is both open and registered is written once.
			List<Activity> l3 = Merge(l1, l2);
			foreach (Activity a in l3)
			{
				if (a is Welcome)
				{
					continue;
				}

				a.ActivityToXML(dstFile, output);
			}
			output.WriteLine("</activities>");
		}

		private void newFacadeMenuItem_Click(object sender, EventArgs e)
		{
			CreateFacadeEditor();
		}

		private void MainWindow_Shown(object sender, EventArgs e)
		{
			// Any failure while loading the command-line workspace is swallowed, so the window
			// still opens empty.
			if (commandLineArguments.Workspace != null)
			{
				try
				{
					LoadWorkspaceFrom(commandLineArguments.Workspace);
				}
				catch
				{	
				}
			}
			originalSize = Size;
		}

		public bool ActivityTabsVisible
		{
			set
			{
				// Hides the tab headers through the draggable control's Tabless mode.
				tabControl1.Tabless = !value;
			}
		}

		public bool SystemMenuVisible
		{
			get
			{
				return toolStripContainer1.TopToolStripPanelVisible;
			}
			set
			{
				toolStripContainer1.TopToolStripPanelVisible = value;
			}
		}

		public void AddStatusStripItem(ToolStripStatusLabel value)
		{
			// Inserting before the last two items keeps the online label and the website icon at
			// the right end; with the three designer items the first insert lands at index 1.
			int index = statusStrip1.Items.Count - 2;
			value.BorderSides = ToolStripStatusLabelBorderSides.Left;
			statusStrip1.Items.Insert(index, value);
		}

		public void RemoveStatusStripItem(ToolStripStatusLabel value)
		{
			statusStrip1.Items.Remove(value);
		}

		/// <summary>
		/// Tag holds the real path and Text the display string, so a null value shows "[ no file ]"
		/// while the getter returns null.
		/// </summary>
		public string FileStatus
		{
			get
			{
				return fileStatusLabel.Tag as string;
			}
			set
			{
				// Uses Invoke so the loader can set it from another thread.
				Invoke((MethodInvoker)delegate {
					if (value == null)
					{
						fileStatusLabel.Text = "[ no file ]";
						fileStatusLabel.Tag = null;
					}
					else
					{
						fileStatusLabel.Text = value;
						fileStatusLabel.Tag = value;
					}
				});
			}
		}

		public bool OnlineStatusVisible
		{
			get
			{
				return onlineStatusLabel.Visible;
			}
			set
			{
				onlineStatusLabel.Visible = value;
			}
		}

		/// <summary>
		/// Example: 0 shows the translated offline text in default colors; 3 shows the translated
		/// online text followed by "(3)" with the colors swapped.
		/// </summary>
		int OnlineStatus
		{
			set
			{
				// Resets this thread's culture to the culture manager's before translating.
				Thread.CurrentThread.CurrentUICulture = this.cultureManager1.UICulture;
				if (value == 0)
				{
					onlineStatusLabel.Text = string.Format("[ {0} ]", m_traduction.diverse(TRANSLATIONS.Trad.miscellaneous.OFFLINE));
					onlineStatusLabel.ForeColor = Control.DefaultForeColor;
					onlineStatusLabel.BackColor = Control.DefaultBackColor;
				}
				else
				{
					onlineStatusLabel.Text = string.Format("[ {0} ({1}) ]", m_traduction.diverse(TRANSLATIONS.Trad.miscellaneous.ONLINE), value);
					onlineStatusLabel.ForeColor = Control.DefaultBackColor;
					onlineStatusLabel.BackColor = Control.DefaultForeColor;
				}
			}
		}

		/// <summary>
		/// Checks the item whose Tag equals the stored registry value, not the culture currently
		/// running; with no stored value no item is checked.
		/// </summary>
		private void languageToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			string language = (string)RegistryToolkit.ReadValue("language");
			foreach (ToolStripItem item in languageToolStripMenuItem.DropDownItems)
			{
				if (item is ToolStripMenuItem)
				{
					ToolStripMenuItem tsmi = (ToolStripMenuItem)item;
					string lang = (string)tsmi.Tag;
					tsmi.Checked = (lang == language);
				}
			}
		}

		/// <summary>
		/// Stores the chosen item's Tag as the language. The culture is applied only in the
		/// constructor, hence the restart notice.
		/// </summary>
		private void languageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			foreach (ToolStripItem item in languageToolStripMenuItem.DropDownItems)
			{
				if (item is ToolStripMenuItem)
				{
					ToolStripMenuItem tsmi = (ToolStripMenuItem)item;
					if (tsmi == sender)
					{
						tsmi.Checked = true;
						string lang = (string)tsmi.Tag;
						RegistryToolkit.WriteValue("language", lang);
					}
					else
					{
						tsmi.Checked = false;
					}
				}
			}
			MessageBox.Show(
				"New language will be applied the next time the application is started.", 
				"Restart required",
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Every second it counts the online devices into the shared onlineCount field.
		/// ReportProgress carries no count, so the ProgressChanged handler reads that field on the
		/// UI thread, because the worker was started there.
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker bgWorker = (BackgroundWorker)sender;

			while (!bgWorker.CancellationPending)
			{
				Thread.Sleep(1000);

				onlineCount = 0;
				List<InteractiveObject> devices = DeviceRegistry.FindAllDevices();
				foreach (InteractiveObject io in devices)
				{
					if (io.Online)
					{
						onlineCount++;
					}
				}
				devices.Clear();
				devices = null;

				bgWorker.ReportProgress(0);
			}

			e.Cancel = true;
		}

		private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			OnlineStatus = onlineCount;
		}

		private void toolStripStatusLabel1_Click(object sender, EventArgs e)
		{
			GotoWebsite();
		}

		public void GotoWebsite()
		{
			GotoWebsite(BrandManager.GetString("GLOBAL_WEBSITE_URL"));
		}

		public void GotoWebsite(string url)
		{
			PleaseWaitDialog pwd = new PleaseWaitDialog(new ParameterizedThreadStart(GotoWebsite),
													TRANSLATIONS.Trad.GetString("APP_PLEASE_WAIT"),
													this);
			pwd.Execute(url);
		}

		void GotoWebsite(object sender)
		{
			string url = (string)sender;
			SystemToolkit.Open(url);
		}

		/// <summary>
		/// KeyPreview lets the form see Alt+F12 before child controls; the console opens only when
		/// this window is not an MDI child.
		/// </summary>
		internal void MainWindow_KeyDown(object sender, KeyEventArgs e)
		{
			if (this.MdiParent == null)
			{
				if (e.Alt)
				{
					if (e.KeyCode == Keys.F12)
					{
						ConsoleForm.GetInstance().Show();
					}
				}
			}
		}

		/// <summary>
		/// The button stays disabled while detection runs and is re-enabled by AutoDetectDevices'
		/// finally block. The catch here covers only a failure to start the dialog.
		/// </summary>
		private void autoDetectButton_Click(object sender, EventArgs e)
		{
			try
			{
				autoDetectButton.Enabled = false;
				PleaseWaitDialog pwd = new PleaseWaitDialog(new ParameterizedThreadStart(AutoDetectDevices),
														autoDetectButton.Text,
														this);
				pwd.Execute();
			}
			catch
			{
				autoDetectButton.Enabled = true;
				throw;
			}
		}

		/// <summary>
		/// Devices the workspace already holds are skipped, so repeated detection adds nothing
		/// twice.
		/// </summary>
		void AutoDetectDevices(object sender)
		{
			try
			{
				List<InteractiveObject> list = DeviceProvider.AutoDetect();
				foreach (InteractiveObject io in list)
				{
					if (!workspace.Exists(io))
					{
						workspace.Add(io);
					}
				}
			}
			finally
			{
				// Re-enables the button through BeginInvoke, because this method may run off the
				// UI thread.
				toolStrip2.BeginInvoke((MethodInvoker)delegate
				{
					autoDetectButton.Enabled = true;
				});
			}
		}

		/// <summary>
		/// Calls must be paired with ResumeAllLayouts.
		/// </summary>
		public void SuspendAllLayouts()
		{
			tabControl1.SuspendLayout();
		}

		public void ResumeAllLayouts()
		{
			tabControl1.ResumeLayout();
		}

		private void MainWindow_Load(object sender, EventArgs e)
		{
			webSiteToolStripStatusIcon.Image = BrandManager.GetBitmap("companyIcon");
		}

		private void massiveProgrammerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (FTD2XX_MassiveProgrammer fmp = new FTD2XX_MassiveProgrammer(this))
			{
				fmp.ShowDialog();
			}
		}

		private void ePROMProgrammerToolStripMenuItem_Click(object sender, EventArgs e)
		{

		}

		private void MainWindow_StyleChanged(object sender, EventArgs e)
		{
			// Only sizable border styles show the status strip's sizing grip.
			switch (FormBorderStyle)
			{
				case FormBorderStyle.Sizable:
				case FormBorderStyle.SizableToolWindow:
					statusStrip1.SizingGrip = true;
					break;
				default:
					statusStrip1.SizingGrip = false;
					break;
			}
		}

		public void RestoreDefaultSize()
		{
			this.Size = this.originalSize;
		}

		private void fileStatusLabel_Click(object sender, EventArgs e)
		{

		}
	}
}
