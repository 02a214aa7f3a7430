/*
 * Shows a tree with three roots (files, devices, activities) and keeps it in step with the file
 * system, the device registry and the main window. A low-priority background thread copies the
 * scan directories, then loops forever. Each pass marks the known file nodes, rescans, prunes
 * nodes that were not found again and waits up to a minute. Devices get unique display names and
 * are registered when added, may sit in folders, and are saved and loaded as XML inside a
 * workspace element. Tree changes that may come from other threads go through treeView1.Invoke.
 * Mouse handlers pick context menus by node kind and open items through MainWindow.
 */
using DrareNo;
using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Devices;
using SL2_ITF;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using TRANSLATIONS;

namespace DrareNo.SETLINE2
{
    /// <summary>
    /// Owns the single TreeView and its context menus. Constructing an instance starts the scanner
    /// thread straight away, so CloseActivity is the counterpart that stops it.
    /// </summary>
    public class Workspace : UserControl
    {
        /// <summary>
        /// Created and started in the constructor and aborted in CloseActivity.
        /// </summary>
        private Thread scannerThread = null;
        /// <summary>
        /// The three roots are created once by InitializeTree. Its null checks keep repeated calls
        /// from adding duplicate roots.
        /// </summary>
        private TreeNode filesTreeRoot = null;
        private TreeNode devicesTreeRoot = null;
        private TreeNode activitiesTreeRoot = null;
        /// <summary>
        /// Holds the directories that are scanned on every run. The scanner copies this list once
        /// when it starts, so entries added later do not reach a thread that is already running.
        /// </summary>
        private List<string> scannerDirectories = new List<string>();

        /// <summary>
        /// Guards displayNameCounter so that the increment and the renaming in
        /// MakeDisplayNameUnique happen as one step.
        /// </summary>
        private readonly object _displayname_lock_ = new object();
        /// <summary>
        /// Shared by all devices in this workspace and never reset. A suffix number is therefore
        /// never handed out twice, and gaps are normal.
        /// </summary>
        private long displayNameCounter = 0;

        /// <summary>
        /// Duplicate entries are kept out by AddWorkspaceEventsListener, so each listener is
        /// notified once per selection change.
        /// </summary>
        private List<IWorkspaceEventsListener> listeners = new List<IWorkspaceEventsListener>();

        /// <summary>
        /// The last node reported to listeners. It starts as null, so the first selection is
        /// reported with a null old node.
        /// </summary>
        private TreeNode previouslySelectedNode = null;

        /// <summary>
        /// The window holding this workspace.
        /// </summary>
        private MainWindow MainWindow
        {
            // FindForm returns null until the control sits on a form, so any call through this
            // property then fails. The cast throws if the hosting form is not a MainWindow.
            get { return (MainWindow)FindForm(); }
        }

        #region --- Visual Initialization ---
        /// <summary>
        /// The order matters. Settings come before the scanner, because the scanner copies
        /// scannerDirectories when it starts. InitializeComponent comes before the image list and
        /// the tree, because it creates imageList1 and treeView1. The scanner starts last, because
        /// it reads filesTreeRoot.
        /// </summary>
        public Workspace()
        {
            InitializeSettings();
            InitializeComponent();
            InitializeImageList();
            InitializeTree();
            InitializeScanner();
        }

        private void InitializeSettings()
        {
            // Adds the Resources folder beside the executable as the first fixed scan directory.
            scannerDirectories.Add(Path.Combine(Application.StartupPath, "Resources"));
        }

        private void InitializeImageList()
        {
            // Loads images into imageList1 under string keys. Tree nodes choose their icon by
            // ImageKey, so these keys must match the ones the node classes set, such as
            // "filesRoot" or "devicesRoot".
            ResourceManager rm = new ResourceManager("SETLINE2.Activities.Workspace.WorkspaceImages", Assembly.GetExecutingAssembly());
            imageList1.Images.Add("filesRoot", (Bitmap)rm.GetObject("filesRoot"));
            imageList1.Images.Add("fileNode", (Bitmap)rm.GetObject("fileNode"));
            imageList1.Images.Add("docNode", (Bitmap)rm.GetObject("docNode"));
            imageList1.Images.Add("helpNode", (Bitmap)rm.GetObject("helpNode"));
            imageList1.Images.Add("scriptNode", (Bitmap)rm.GetObject("scriptNode"));
            imageList1.Images.Add("facadeNode", (Bitmap)rm.GetObject("facadeNode"));
            imageList1.Images.Add("devicesRoot", (Bitmap)rm.GetObject("devicesRoot"));
            imageList1.Images.Add("folderNode", (Bitmap)rm.GetObject("folderNode"));
            imageList1.Images.Add("StateNormal", SL2_ITF.InteractiveObjectResources.StateNormal);
            imageList1.Images.Add("StateWarning", SL2_ITF.InteractiveObjectResources.StateWarning);
            imageList1.Images.Add("StateError", SL2_ITF.InteractiveObjectResources.StateError);
        }

        /// <summary>
        /// The roots appear in the order they are added: files, devices, activities. The activities
        /// root reuses the "fileNode" image.
        /// </summary>
        private void InitializeTree()
        {
            if (filesTreeRoot == null)
            {
                filesTreeRoot = new TreeNode();
                filesTreeRoot.ImageKey = "filesRoot";
                filesTreeRoot.SelectedImageKey = "filesRoot";
                filesTreeRoot.Text = Trad.GetString("APP_FILES");
                treeView1.Nodes.Add(filesTreeRoot);
            }
            if (devicesTreeRoot == null)
            {
                devicesTreeRoot = new TreeNode();
                devicesTreeRoot.ImageKey = "devicesRoot";
                devicesTreeRoot.SelectedImageKey = "devicesRoot";
                devicesTreeRoot.Text = Trad.GetString("APP_DEVICES");
                treeView1.Nodes.Add(devicesTreeRoot);
            }
            if (activitiesTreeRoot == null)
            {
                activitiesTreeRoot = new TreeNode();
                activitiesTreeRoot.ImageKey = "fileNode";
                activitiesTreeRoot.SelectedImageKey = "fileNode";
                activitiesTreeRoot.Text = Trad.GetString("APP_ACTIVITIES");
                treeView1.Nodes.Add(activitiesTreeRoot);
            }
        }

        public void Clear()
        {
            // ToList takes a snapshot first, because RemoveDeviceNodes detaches nodes from the
            // collection being walked. A user who declines the removal prompt leaves those nodes
            // in place.
            foreach (TreeNode tn in devicesTreeRoot.Nodes.Cast<TreeNode>().ToList())
            {
                RemoveDeviceNodes(tn);
            }
            // FindActivities builds a new list, so removing nodes inside this loop does not
            // disturb the enumeration.
            foreach (Activity a in FindActivities())
            {
                Remove(a);
            }
        }

        /// <summary>
        /// Adding the same listener twice has no effect.
        /// </summary>
        internal void AddWorkspaceEventsListener(IWorkspaceEventsListener l)
        {
            if (!listeners.Contains(l))
            {
                listeners.Add(l);
            }
        }

        /// <summary>
        /// Removing a listener that was never added has no effect.
        /// </summary>
        internal void RemoveWorkspaceEventsListener(IWorkspaceEventsListener l)
        {
            if (listeners.Contains(l))
            {
                listeners.Remove(l);
            }
        }

        /// <summary>
        /// Notifies listeners in the order they were added. The call runs on whatever thread raised
        /// AfterSelect.
        /// </summary>
        private void fireTreeNodeSelectionChanged(TreeNode newNode, TreeNode oldNode)
        {
            foreach (var l in listeners)
            {
                l.WorkspaceNodeSelectionChanged(newNode, oldNode);
            }
        }
        #endregion --- Visual Initialization ---

        #region --- Scanner Thread ---

        /// <summary>
        /// The scanner holds this lock for a whole pass and waits on it between passes.
        /// Monitor.Pulse only works while the same lock is held, which is why the pulse in
        /// OnScannerDirectoryChanged takes it too.
        /// </summary>
        private readonly object _scanner_thread_lock_ = new object();

        private void InitializeScanner()
        {
            scannerThread = new Thread(new ThreadStart(FileScannerTaskBody));
            // Because it is a background thread it does not keep the process alive, and lowest
            // priority keeps scanning behind the UI.
            scannerThread.Priority = ThreadPriority.Lowest;
            scannerThread.IsBackground = true;
            scannerThread.Name = "Scanner";
            scannerThread.Start();
            
        }

        /// <summary>
        /// Wakes the scanner before its 60-second wait runs out. If a pass is running, the lock
        /// blocks until that pass reaches Monitor.Wait, which releases the lock, so the pulse then
        /// starts the next pass at once. The signature matches FileSystemWatcher events.
        /// </summary>
        private void OnScannerDirectoryChanged(object source, FileSystemEventArgs e)
        {

            lock (_scanner_thread_lock_)
            {
                Monitor.Pulse(_scanner_thread_lock_);
            }
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        private void FileScannerTaskBody()
        {
            // A private copy, so the loop below can add registry entries without changing
            // scannerDirectories.
            List<string> directories = new List<string>();

            foreach (var d in scannerDirectories)
            {
                directories.Add(d);
            }

            // The index is incremented before each read, so the first registry key is index 1.
            // Reading stops at the first missing index. If keys 1 and 2 exist and 3 does not, key
            // 4 is never read.
            int reg_index = 0;
            string reg_dir = null;
            do
            {
                reg_index++;
                reg_dir = (string)RegistryToolkit.ReadValue(RegistryToolkit.KeyForScanDir(reg_index));
                if (reg_dir != null)
                {
                    directories.Add(reg_dir);
                }
            } while (reg_dir != null);

            // This loop never ends, and one pass runs per wake-up. The thread only stops when
            // CloseActivity aborts it or the process exits.
            while (true)
            {
                lock (_scanner_thread_lock_)
                {
                    // Every node returned here is marked "not found". The file callback sets Tag
                    // to "Found" on each folder and file it sees again, so only the nodes that
                    // disappeared keep the mark.
                    List<TreeNode> fileNodes = TreesToolkit.FindChildren(filesTreeRoot);
                    foreach (TreeNode tn in fileNodes)
                    {
                        tn.Tag = "not found";
                    }

                    FilesToolkit.FindFilesDelegate callback = new FilesToolkit.FindFilesDelegate(fileFoundCallback);

                    foreach (var d in directories)
                    {
                        // GetFullPath makes a relative entry absolute against the current working
                        // directory.
                        string path = Path.GetFullPath(d);
                        try
                        {
                            // Only files with these six extensions are reported to
                            // fileFoundCallback.
                            FilesToolkit.FindFiles(path, true, new[] { ".vbs", ".pdf", ".fac", ".chm", ".exe", ".jmw" }, callback, treeView1);
                        }
                        catch (System.IO.IOException)
                        {
                            // Failing on one directory does not stop the pass. The remaining
                            // directories are still scanned, and the message repeats on every pass
                            // while the directory is missing.
                            MessageBox.Show("Directory not found: " + path);
                        }
                    }

                    foreach (TreeNode tn in fileNodes)
                    {
                        // Because tag has the static type string, == compares the text, not the
                        // reference.
                        string tag = (string)tn.Tag;
                        if (tag == "not found")
                        {
                            RemoveNode(tn);
                        }
                    }
                    // Wait releases the lock while idle. It returns after 60000 ms (60 s) or when
                    // OnScannerDirectoryChanged pulses, whichever comes first.
                    Monitor.Wait(_scanner_thread_lock_, 60000);
                }
            }
        }

        /// <summary>
        /// Files are grouped by their directory relative to the base, as one flat level of folder
        /// nodes under the files root. For example, base "C:\App\Resources" and directory
        /// "C:\App\Resources\Docs\Sub" give a folder node named "\Docs\Sub". Files in the base
        /// itself go into a folder with empty text.
        /// </summary>
        private void fileFoundCallback(string baseDir, string directory, string file)
        {
            directory = directory.Substring(baseDir.Length);
            // The lookup is by text, so one folder node is reused for every file in that directory
            // on every pass.
            TreeNode folder = TreesToolkit.FindTreeNodeByText(filesTreeRoot, directory, false);
            if (folder == null)
            {
                folder = new FolderNode(typeof(File));
                folder.Text = directory;
                filesTreeRoot.Nodes.Add(folder);
            }
            else
            {
                folder.Tag = "Found";
            }
            TreeNode folder2 = (TreeNode)folder;
            folder2.Tag = "Found";
            // Files are matched by file name only, within their folder. A file that is already
            // known just has its mark refreshed, and no duplicate node is added.
            TreeNode matchingChild = TreesToolkit.FindTreeNodeByText(folder2, Path.GetFileName(file), false);
            if (matchingChild == null)
            {
                folder2.Nodes.Add(new FileNode(file));
            }
            else
            {
                matchingChild.Tag = "Found";
            }
        }
        #endregion --- Scanner Thread ---

        #region --- Persistency ---

        /// <summary>
        /// The output has the form
        /// &lt;workspace&gt;&lt;devices&gt;…&lt;/devices&gt;&lt;/workspace&gt;, written line by
        /// line with no XML declaration. dstFile is passed on to each device's ToXML.
        /// </summary>
        public void ActivityToXML(string dstFile, StreamWriter output)
        {
            output.WriteLine("<workspace>");
            SaveDevices(dstFile, output);
            output.WriteLine("</workspace>");
        }

        /// <summary>
        /// Every node is walked, children included, but only a devices element has an effect. Other
        /// elements are read through without action.
        /// </summary>
        public void ActivityFromXML(string srcFile, XmlReader input)
    {
        while (input.Read())
        {
            if (input.NodeType == XmlNodeType.Element)
            {
                switch (input.Name)
                {
                    case "devices":
                        // ReadSubtree limits LoadDevices to the devices element. The first Read
                        // puts the subtree reader on that element before it is handed over.
                        XmlReader devicesReader = input.ReadSubtree();
                        devicesReader.Read();
                        LoadDevices(srcFile, devicesReader);
                        // Skip 'devices' element. 
                        input.Skip();
                        break;
                }
            }
        }
    }

        /// <summary>
        /// Stops the scanner first and then takes every registered device offline.
        /// </summary>
        public void CloseActivity()
        {
            // stop scanner thread
            scannerThread.Abort();
            List<InteractiveObject> allDevices = DeviceRegistry.FindAllDevices();
            foreach (InteractiveObject io in allDevices)
            {
                // The empty catch keeps one failing device from stopping the rest of the loop.
                try
                {
                    if (io.Online)
                    {
                        io.Online = false;
                    }
                }
                catch { }
            }
        }
        #endregion --- Persistency ---

        #region --- Tree Operations ---
        /// <summary>
        /// When called off the UI thread, Invoke runs the insertion on that thread and blocks until
        /// it is done. Either way the node is in the tree when this method returns.
        /// </summary>
        private void AddNode(TreeNode parent, TreeNode child, bool expand, bool focus)
        {
            if (!treeView1.InvokeRequired)
            {
                AddNodeDelegate(parent, child, expand, focus);
            }
            else
            {
                treeView1.Invoke(new MethodInvoker(
                    delegate ()
                    {
                        AddNodeDelegate(parent, child, expand, focus);
                    }));
            }
        }

        /// <summary>
        /// Focusing a node sets SelectedNode, which raises AfterSelect and so notifies the
        /// workspace listeners.
        /// </summary>
        private void AddNodeDelegate(TreeNode parent, TreeNode child, bool expand, bool focus)
        {
                parent.Nodes.Add(child);
                if (expand)
                {
                    parent.Expand();
                }
                if (focus)
                {
                    treeView1.SelectedNode = child;
                }
        }

        /// <summary>
        /// Remove detaches the node together with its whole subtree, marshalled to the UI thread
        /// the same way as AddNode.
        /// </summary>
        private void RemoveNode(TreeNode tn)
        {
            if (!treeView1.InvokeRequired)
            {
                tn.Remove();
            }
            else
            {
                treeView1.Invoke(new MethodInvoker(
                () =>
                    {
                        tn.Remove();
                    }));
            }
        }

        /// <summary>
        /// Searches all three roots and returns the first match in tree order, or null.
        /// </summary>
        public TreeNode FindTreeNodeByContent(Object o)
        {
            return FindTreeNodeByContent(o, treeView1.Nodes);
        }

        /// <summary>
        /// The search is depth-first. It only descends into nodes that are not device, file or
        /// activity nodes, such as roots, folders and property nodes, so children of a DeviceNode
        /// are not searched. A null o throws at the first FileNode it reaches.
        /// </summary>
        private TreeNode FindTreeNodeByContent(Object o, TreeNodeCollection nodes)
        {
            foreach (TreeNode tn in nodes)
            {
                if (tn is DeviceNode)
                {
                    DeviceNode dn = (DeviceNode)tn;
                    // A device node matches in three ways: o compares equal to the device, the
                    // device compares equal to o, or the two are the same reference.
                    if (o is IComparable)
                    {
                        if (((IComparable)o).CompareTo(dn.Device) == 0)
                        {
                            return dn;
                        }
                    }
                    if (dn.Device is IComparable)
                    {
                        if (((IComparable)dn.Device).CompareTo(o) == 0)
                        {
                            return dn;
                        }
                    }
                    if (dn.Device == o)
                    {
                        return dn;
                    }
                }
                else if (tn is FileNode)
                {
                    FileNode fn = (FileNode)tn;
                    // A file node matches when its path string equals o.ToString(). This lets a
                    // path string find its node.
                    if (fn.File == o.ToString())
                    {
                        return fn;
                    }
                }
                else if (tn is ActivityNode)
                {
                    ActivityNode an = (ActivityNode)tn;
                    // An activity node matches by reference only.
                    if (an.Activity == o)
                    {
                        return an;
                    }
                }
                else
                {
                    TreeNode match = FindTreeNodeByContent(o, tn.Nodes);
                    if (match != null)
                    {
                        return match;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Has the same marshalling as AddNode. Folder nodes get their own path because of the
        /// expansion rule below.
        /// </summary>
        private void AddFolderNode(TreeNode parent, FolderNode fn, bool focus)
        {
            if (!treeView1.InvokeRequired)
            {
                AddFolderNodeDelegate(parent, fn, focus);
            }
            else
            {
                treeView1.Invoke(new MethodInvoker(
                delegate ()
                    {
                        AddFolderNodeDelegate(parent, fn, focus);
                    }));
            }
        }

        private void AddFolderNodeDelegate(TreeNode parent, FolderNode fn, bool focus)
        {
            parent.Nodes.Add(fn);
            // Only folders added directly under the devices root expand their parent. Nested
            // folders leave the parent as it is.
            if (parent == devicesTreeRoot)
            {
                parent.Expand();
            }
            if (focus)
            {
                treeView1.SelectedNode = fn;
            }
        }

        /// <summary>
        /// Checks direct children only and returns the first FolderNode whose text matches exactly.
        /// Deeper levels are not searched, and the result is null if nothing matches.
        /// </summary>
        private FolderNode FindFolderByName(string name, TreeNode parent)
        {
            foreach (TreeNode tn in parent.Nodes)
            {
                if (tn is FolderNode)
                {
                    FolderNode fnode = (FolderNode)tn;
                    if (fnode.Text == name)
                    {
                        return fnode;
                    }
                }
            }
            return null;
        }
        #endregion --- Tree Operations ---

        #region Activity Handling
        public ActivityNode Add(Activity a)
        {
            if (Exists(a))
            {
                // An activity may appear in the tree only once. Exists compares by reference.
                throw new InvalidOperationException("Activity already exists");
            }
            ActivityNode fn = new ActivityNode(a);
            // Keeps the node's text in step with the activity's title. Remove unsubscribes the
            // same handler.
            a.TitleChanged += fn.OnActivityTitleChanged;
            // The new node is added expanded and selected, so listeners hear of the selection
            // change.
            AddNode(activitiesTreeRoot, fn, true, true);
            return fn;
        }

        public bool Exists(Activity a)
        {
            TreeNode match = FindTreeNodeByContent(a);
            return match != null;
        }
        /// <summary>
        /// Does nothing if the activity is not in the tree. Otherwise the title handler is unhooked
        /// before the node is removed.
        /// </summary>
        public void Remove(Activity a)
        {
            TreeNode match = FindTreeNodeByContent(a);
            ActivityNode fn = (ActivityNode)match;
            if (fn == null)
            {
                return;
            }
            a.TitleChanged -= fn.OnActivityTitleChanged;
            RemoveNode(match);
        }

        public List<Activity> FindActivities()
        {
            return FindActivities(null, null);
        }

        /// <summary>
        /// A null argument means no filter on that field. For example, ("Scope", null) returns
        /// every activity whose BaseTitle is "Scope", whatever its context.
        /// </summary>
        public List<Activity> FindActivities(string activityName, string activityContext)
        {
            List<Activity> output = new List<Activity>();
            FindActivities(output, activitiesTreeRoot, activityName, activityContext);
            return output;
        }

        /// <summary>
        /// Pre-order and depth-first. Every child is searched, including those under an
        /// ActivityNode, so nested activities are found as well.
        /// </summary>
        private void FindActivities(List<Activity> output, TreeNode root, string activityName, string activityContext)
        {
            foreach (TreeNode tn in root.Nodes)
            {
                if (tn is ActivityNode)
                {
                    ActivityNode dn = (ActivityNode)tn;
                    Activity a = dn.Activity;
                    if (activityName != null)
                    {
                        if (a.BaseTitle != activityName)
                        {
                            continue;
                        }
                    }
                    if (activityContext != null)
                    {
                        if (a.ActivityContext != activityContext)
                        {
                            continue;
                        }
                    }
                    output.Add(a);
                }
                // Recurses whether or not the current node matched the filters.
                FindActivities(output, tn, activityName, activityContext);
            }
        }
        #endregion Activity Handling

        #region Device Handling
        /// <summary>
        /// Adds the device at the top of the devices root, expanded and selected.
        /// </summary>
        public DeviceNode Add(InteractiveObject device)
        {
            return Add(device, devicesTreeRoot, true, true);
        }

        /// <summary>
        /// Devices that are already registered, for example ones that were removed from the tree
        /// only, keep their name and are not registered again.
        /// </summary>
        private DeviceNode Add(InteractiveObject device, TreeNode parent, bool expand, bool focus)
        {
            if (!DeviceRegistry.IsRegistered(device))
            {
                // Each call to MakeDisplayNameUnique appends to the current name. If "Meter" is
                // taken it becomes "Meter #1". If that is taken too, the next call with a counter
                // of 2 gives "Meter #1 #2".
                while (DeviceRegistry.FindDeviceByDisplayName(device.DisplayName) != null)
                {
                    MakeDisplayNameUnique(device);
                }
                DeviceRegistry.Register(device);
            }
            DeviceNode dn = new DeviceNode(device);
            AddNode(parent, dn, expand, focus);
            // Property stubs become child nodes. Stubs that are themselves InteractiveObjects are
            // added recursively as DeviceNodes, and so are registered and renamed as well. Child
            // nodes are never expanded or focused.
            foreach (PropertyStub ps in device.PropertyStubs)
            {
                if (ps is InteractiveObject)
                {
                    Add((InteractiveObject)ps, dn, false, false);
                }
                else
                {
                    PropertyNode pn = new PropertyNode(ps);
                    AddNode(dn, pn, false, false);
                }
            }
            return dn;
        }

        /// <summary>
        /// Searches all roots. A device nested under another DeviceNode is not found, because the
        /// search does not descend into device nodes.
        /// </summary>
        public bool Exists(InteractiveObject io)
        {
            TreeNode match = FindTreeNodeByContent(io);
            return match != null;
        }

        public void Remove(InteractiveObject device)
        {
            // Only the devices subtree is searched. Removal goes through RemoveDeviceNodes, so the
            // user may be asked to confirm and may cancel.
            TreeNode match = FindTreeNodeByContent(device, devicesTreeRoot.Nodes);
            if (match != null)
            {
                DeviceNode dn = (DeviceNode)match;
                RemoveDeviceNodes(dn);
            }
        }

        /// <summary>
        /// Appends " #" plus the next counter value to the current display name. The caller repeats
        /// this until the registry has no device with that name.
        /// </summary>
        private void MakeDisplayNameUnique(InteractiveObject device)
        {
            string generated = device.DisplayName;
            lock (_displayname_lock_)
            {
                displayNameCounter++;
                generated = generated + " #" + displayNameCounter;
                device.DisplayName = generated;
            }
        }
        #endregion Device Handling

        #region --- DeviceNode Persistency ---

        /// <summary>
        /// Top-level device folders and devices are written in tree order.
        /// </summary>
        private void SaveDevices(string dstFile, StreamWriter output)
    {
        output.WriteLine("<devices>");
        foreach (TreeNode tn in devicesTreeRoot.Nodes)
        {
            SaveTestBenchDevice(dstFile, output, tn);
        }
        output.WriteLine("</devices>");
    }

    /// <summary>
    /// Folders recurse over their children. For a DeviceNode its children are not visited here; the
    /// device's ToXML writes to the output instead.
    /// </summary>
    private void SaveTestBenchDevice(string dstFile, StreamWriter output, TreeNode tn)
    {
        if (tn is FolderNode)
        {
            FolderNode fn = (FolderNode)tn;
            // SecurityElement.Escape replaces XML special characters, so "A&B" is written as
            // "A&amp;B". Nodes that are neither folders nor devices write nothing.
            string element0 = string.Format("<folder name=\"{0}\">", SecurityElement.Escape(fn.Text));
            output.WriteLine(element0);
            foreach (TreeNode child in fn.Nodes)
            {
                SaveTestBenchDevice(dstFile, output, child);
            }
            output.WriteLine("</folder>");
        }
        else if (tn is DeviceNode)
        {
            DeviceNode fn = (DeviceNode)tn;
            InteractiveObject td = fn.Device;
            td.ToXML(dstFile, output);
        }
    }

    /// <summary>
    /// FinalizeXML runs only after the whole devices element has been read, in the order the
    /// devices appeared in the file.
    /// </summary>
    private void LoadDevices(string srcFile, XmlReader input)
    {
        List<InteractiveObject> forFinalization = new List<InteractiveObject>();
        LoadTestBenches(srcFile, input, devicesTreeRoot, forFinalization);
        foreach (InteractiveObject td in forFinalization)
        {
            td.FinalizeXML();
        }
    }

    /// <summary>
    /// Rebuilds folders and devices under parent from the reader, recursing into each folder
    /// through its own subtree reader.
    /// </summary>
    private void LoadTestBenches(string srcFile, XmlReader input, TreeNode parent, List<InteractiveObject> forFinalization)
    {
        bool skipped = false;
        // Skip already moves to the next node, which Read would pass over.
        while (skipped ? !input.EOF : input.Read())
        {
            skipped = false;
            if (input.NodeType == XmlNodeType.Element)
            {
                if (input.Name == "folder")
                {
                    // A folder without a name attribute gets a null name and shows empty text.
                    string name = input.GetAttribute("name");
                    FolderNode fn = new FolderNode(typeof(InteractiveObject));
                    fn.Text = name;
                    AddFolderNode(parent, fn, false);
                    XmlReader subtree = input.ReadSubtree();
                    subtree.Read();
                    // The recursive call reads the folder's contents with the new folder as
                    // parent.
                    LoadTestBenches(srcFile, subtree, fn, forFinalization);
                    // Skip 'folder' element (already read in by recursive call).
                    input.Skip();
                    skipped = true;
                }
                else if (input.Name == "device")
                {
                    XmlReader subtree = input.ReadSubtree();
                    subtree.Read();
                    // The attribute is read from the outer reader, which is still on the device
                    // element after the subtree reader's first Read.
                    string type = input.GetAttribute("type");

                        InteractiveObject ioRoot = DeviceProvider.Create(type);
                        if (ioRoot == null)
                    { 
                    // An unknown or unsupported type still gets a placeholder NullDevice, so the
                    // device keeps its place in the tree.
                    ioRoot = new NullDevice();
                    }
                    // The device is queued for finalization before FromXML, so it is finalized
                    // even if it has no further content.
                    forFinalization.Add(ioRoot);
                    ioRoot.FromXML(srcFile, subtree);
                    // Only devices at the top level expand the root. Loading never moves the
                    // selection.
                    Add(ioRoot, parent, parent == devicesTreeRoot, false);
                }
            }
        }
    }



    #endregion
    #region --- Event Handling ---

    private void treeView1_ItemDrag(object sender, ItemDragEventArgs e)
    {
        if (e.Item is TreeNode)
        {
            TreeNode tn = (TreeNode)e.Item;
            if (TreesToolkit.IsOrHasChildOfType(tn, typeof(DeviceNode)))
            {
                // Only nodes that are or contain a DeviceNode can be dragged. The dragged data is
                // the TreeNode itself, with the Link effect.
                this.DoDragDrop(tn, DragDropEffects.Link);
            }
        }
    }

    /// <summary>
    /// Acts on the selected node and dispatches by node kind. Roots, folders and property nodes do
    /// nothing. Each open is wrapped so that an error shows a message box and does not propagate.
    /// </summary>
    private void treeView1_DoubleClick(object sender, EventArgs e)
    {
        if (sender != treeView1)
        {
            return;
        }
        TreeNode tn = treeView1.SelectedNode;
        if (tn == null)
        {
            return;
        }
        if (tn is FileNode)
        {
            FileNode fn = (FileNode)tn;
            // File types other than the five handled here do nothing.
            switch (fn.Type)
            {
                case FileNode.FileType.SCRIPT:
                    try
                    {
                        MainWindow.CreateScriptEditor(((FileNode)tn).File);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Cannot open script editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case FileNode.FileType.DOCUMENT:
                    try
                    {
                        String url = ((FileNode)tn).File;
                        MainWindow.CreateBrowser(url);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Cannot open document", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case FileNode.FileType.HELP:
                case FileNode.FileType.APPLICATION:
                    try
                    {
                        String url = ((FileNode)tn).File;
                        // Help and application files are handed to the desktop, which opens them
                        // with their associated program.
                        SystemToolkit.Open(url);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Cannot open document", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case FileNode.FileType.FACADE:
                    try
                    {
                        MainWindow.CreateFacadeViewer(((FileNode)tn).File);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Cannot open Facade", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case FileNode.FileType.WORKSPACE:
                    try
                    {
                        MainWindow.LoadWorkspaceFrom(((FileNode)tn).File);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Cannot open workpace", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
            }
        }
        else if (tn is DeviceNode)
        {
            DeviceNode dn = (DeviceNode)tn;
            InteractiveObject io = dn.Device;
            try
            {
                MainWindow.CreateFacadeViewer(io, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cannot open Facade", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        else if (tn is ActivityNode)
        {
            ActivityNode an = (ActivityNode)tn;
            Activity activity = an.Activity;
            try
            {
                MainWindow.OpenActivity(activity);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cannot open activity", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        if (sender != treeView1)
        {
            return;
        }
        // TreeNodeMouseClickEventArgs derives from MouseEventArgs, so the right-click handler can
        // use its X and Y.
        MouseEventArgs mme = e;
        if (mme.Button == MouseButtons.Right)
        {
            treeView1_RightClick(sender, mme);
        }
    }

    private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
    {
        if (sender != treeView1)
        {
            return;
        }

        TreeNode nodeSelected = treeView1.SelectedNode;
        // Reports only real changes. Selecting the node that is already selected does not notify
        // listeners.
        if (nodeSelected != previouslySelectedNode)
        {
            fireTreeNodeSelectionChanged(nodeSelected, previouslySelectedNode);
            previouslySelectedNode = nodeSelected;
        }
    }

    /// <summary>
    /// GetNodeAt returns null over empty space. The selection is then cleared and no menu opens.
    /// Folders under the files root also get no menu.
    /// </summary>
    private void treeView1_RightClick(object sender, MouseEventArgs mea)
    {
        TreeNode tn = treeView1.GetNodeAt(mea.X, mea.Y);
        // The menu handlers act on the selected node, so the right-clicked node is selected.
        treeView1.SelectedNode = tn;
        // The devices root cannot be removed, so its menu hides Remove. Folders below it reuse the
        // same menu with Remove shown.
        if (tn == devicesTreeRoot)
        {
            removeToolStripMenuItem.Visible = false;
            devicesRootContextMenuStrip.Show(treeView1, mea.Location);
        }
        else if (tn == activitiesTreeRoot)
        {
            activitiesRootContextMenuStrip.Show(treeView1, mea.Location);
        }
        else if (tn is FolderNode)
        {
            if (TreesToolkit.TreeNodeIsAncestorOf(tn, devicesTreeRoot))
            {
                removeToolStripMenuItem.Visible = true;
                devicesRootContextMenuStrip.Show(treeView1, mea.Location);
            }
        }
        else if (tn is DeviceNode)
        {
            DeviceNode dn = (DeviceNode)tn;
            // Each menu item carries the node in Tag. Its click handler reads the target from the
            // sender and not from the selection.
            foreach (ToolStripItem tsi in deviceContextMenuStrip.Items)
            {
                tsi.Tag = dn;
            }
            onlineToolStripMenuItem.Checked = dn.Device.Online;
            // The Tools submenu is rebuilt from the device each time the menu opens. A null item
            // list disables it.
            ToolStripItem[] dropDownItems = dn.MenuItems;
            toolsDeviceMenuItem.DropDownItems.Clear();
            if (dropDownItems != null)
            {
                toolsDeviceMenuItem.DropDownItems.AddRange(dn.MenuItems);
                toolsDeviceMenuItem.Enabled = true;
            }
            else
            {
                toolsDeviceMenuItem.Enabled = false;
            }
            // The Activities submenu is rebuilt from the device's activities. An empty list
            // disables it.
            List<Activity> activities = dn.Activities;
            activitiesToolStripMenuItem.DropDownItems.Clear();
            if (activities.Count > 0)
            {
                foreach (Activity a in activities)
                {
                    ToolStripItem tsi = Activity2ToolStripItem(a);
                    activitiesToolStripMenuItem.DropDownItems.Add(tsi);
                }
                activitiesToolStripMenuItem.Enabled = true;
            }
            else
            {
                activitiesToolStripMenuItem.Enabled = false;
            }
            deviceContextMenuStrip.Show(treeView1, mea.Location);
        }
        else if (tn is ActivityNode)
        {
            ActivityNode an = (ActivityNode)tn;
            activityContextMenuStrip.Show(treeView1, mea.Location);
        }
    }

    /// <summary>
    /// The activity travels in the item's Tag so that the shared click handler can find it.
    /// </summary>
    private ToolStripItem Activity2ToolStripItem(Activity a)
    {
        ToolStripMenuItem output = new ToolStripMenuItem();
        output.Text = a.InstanceTitle;
        output.Tag = a;
        output.Click += ActivityToolStripItem_Click;
        return output;
    }

    /// <summary>
    /// Passes the activity stored in the clicked item's Tag to MainWindow.AddActivity.
    /// </summary>
    private void ActivityToolStripItem_Click(object sender, EventArgs e)
    {
        ToolStripItem tsi = (ToolStripItem)sender;
        Activity a = (Activity)tsi.Tag;
        MainWindow.AddActivity(a);
    }

    private void newDeviceFolderMenuItem_Click(object sender, EventArgs e)
    {
        TreeNode tn = treeView1.SelectedNode;
        // Proceeds only when TreesToolkit.TreeNodeIsAncestorOf(tn, devicesTreeRoot) holds.
        // Otherwise it shows an error and adds nothing.
        if (!TreesToolkit.TreeNodeIsAncestorOf(tn, devicesTreeRoot))
        {
            MessageBox.Show("A device folder can only be created if a child of the \"Devices\" node is selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        using (TextInputDialog dialog = DialogProvider.CreateTextInputDialog("New device folder", "Enter a name for the new device folder:"))
        {
            // The default name is fixed, so two folders made without editing get the same name.
            // Folders are not required to have unique names.
            dialog.Input = "Device folder 1";
            dialog.ShowDialog();
            if (dialog.IsOK)
            {
                FolderNode fn = new FolderNode(typeof(InteractiveObject));
                fn.Text = dialog.Input;
                AddFolderNode(tn, fn, true);
            }

        }
    }

    private void newDeviceMenuItem_Click(object sender, EventArgs e)
    {
        // The item stays disabled while the add-device dialog is open, which blocks a second
        // dialog. It is re-enabled on the early return, on an exception that is rethrown, or in
        // dialog_FormClosed.
        newTestDeviceMenuItem.Enabled = false;
        try
        {
            TreeNode tn = treeView1.SelectedNode;
            
            if (!TreesToolkit.TreeNodeIsAncestorOf(tn, devicesTreeRoot))
            {
                MessageBox.Show("A device can only be created if a child of the \"Devices\" node is selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                newTestDeviceMenuItem.Enabled = true;
                return;
            }
            // The selected node becomes the argument of NewDeviceDelegate and ends up in the
            // dialog's Tag as the parent of the new device.
            PleaseWaitDialog pwd = new PleaseWaitDialog(NewDeviceDelegate, "wait", this.ParentForm);
            pwd.Execute(tn);
        }
        catch
        {
            newTestDeviceMenuItem.Enabled = true;
            throw;
        }
    }

    /// <summary>
    /// May run on any thread. BeginInvoke queues the modeless Show on the control's UI thread and
    /// returns without waiting.
    /// </summary>
    private void NewDeviceDelegate(object arg)
    {
        TreeNode tn = (TreeNode)arg;
        AddDeviceDialog dialog = new AddDeviceDialog();
        dialog.FormClosed += dialog_FormClosed;
        dialog.Tag = tn;
        this.BeginInvoke(new MethodInvoker(
            delegate ()
            {
                dialog.Owner = this.ParentForm;
                dialog.Show();
            }));

    }

    private void dialog_FormClosed(object sender, FormClosedEventArgs e)
    {
        try
        {
            AddDeviceDialog dialog = (AddDeviceDialog)sender;
            TreeNode tn = (TreeNode)dialog.Tag;
            // Unhooked first, so the same dialog cannot add a device twice.
            dialog.FormClosed -= dialog_FormClosed;
            // A null device adds nothing. A device that is created is added under the stored node,
            // expanded and selected.
            InteractiveObject device = dialog.createDevice();
            if (device != null)
            {
                Add(device, tn, true, true);
            }
        }
        finally
        {
            newTestDeviceMenuItem.Enabled = true;
        }
    }

    /// <summary>
    /// The target device comes from the Tag set in treeView1_RightClick. The modal dialog is
    /// disposed when it closes.
    /// </summary>
    private void configureTestDeviceMenuItem_Click(object sender, EventArgs e)
    {
        ToolStripItem tsi = (ToolStripItem)sender;
        DeviceNode dn = (DeviceNode)tsi.Tag;
        InteractiveObject td = dn.Device;
        using (ConfigureDeviceDialog dialog = new ConfigureDeviceDialog(td))
        {
            dialog.ShowDialog();
        }
    }

    /// <summary>
    /// Handles Remove from the folder menu. It acts on the selected node after the same check
    /// against devicesTreeRoot as the creation handlers.
    /// </summary>
    private void removeToolStripMenuItem_Click(object sender, EventArgs e)
    {
        TreeNode tn = treeView1.SelectedNode;
        if (TreesToolkit.TreeNodeIsAncestorOf(tn, devicesTreeRoot))
        {
            RemoveDeviceNodes(tn);
        }
    }

    private void RemoveDeviceNodes(TreeNode tn)
    {
        // Collects every DeviceNode in the subtree of tn, so removing a folder removes all the
        // devices under it.
        List<TreeNode> deviceNodes = TreesToolkit.FindTreeNodesOfType(tn, typeof(DeviceNode));
        List<InteractiveObject> deviceTuples = new List<InteractiveObject>();
        foreach (TreeNode child in deviceNodes)
        {
            DeviceNode dn = (DeviceNode)child;
            deviceTuples.Add(dn.Device);
        }
        Object[] deviceTuplesArr = deviceTuples.ToArray();
        // A false result from this first call, made with true, triggers the warning. Answering No
        // returns and leaves the devices, the registry and the tree as they were.
        if (!MainWindow.RemoveFromActivities(deviceTuplesArr, true))
        {
            string title = "Warning";
            string msg = "A device to be removed is being used by at least one activity.\r\n"
                         + "                                If you confirm the removal, removed devices will be removed from \r\n"
                         + "                                all activites, too. \r\n"
                         + "                                Do you confirm the removal?";
            DialogResult dr = MessageBox.Show(msg, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (dr == DialogResult.No)
            {
                return;
            }
        }
        // The second call, made with false, runs only after the check passed or the user
        // confirmed.
        MainWindow.RemoveFromActivities(deviceTuplesArr, false);
        foreach (var o in deviceTuplesArr)
        {
            // Devices leave the registry before their nodes are disposed and the subtree is
            // detached.
            if (o is InteractiveObject)
                DeviceRegistry.Unregister((InteractiveObject)o);
        }
        foreach (TreeNode child in deviceNodes)
        {
            DeviceNode dn = (DeviceNode)child;
            dn.Dispose();
        }
        // Removes tn itself, the folder or device node, along with its subtree.
        RemoveNode(tn);
    }

    /// <summary>
    /// The node comes from the Tag that treeView1_RightClick set on every device menu item.
    /// </summary>
    private void removeToolStripMenuItem1_Click(object sender, EventArgs e)
    {
        TreeNode tn = (TreeNode)((ToolStripItem)sender).Tag;
        RemoveDeviceNodes(tn);
    }
    
    /// <summary>
    /// This handler and the ones below each open a new tool through the matching MainWindow
    /// factory. They need no selected node.
    /// </summary>
    private void openScriptDashboardToolStripMenuItem_Click(object sender, EventArgs e)
    {
        MainWindow.CreateScriptDashboard();
    }

    private void newScriptEditorToolStripMenuItem_Click(object sender, EventArgs e)
    {
        MainWindow.CreateScriptEditor();
    }

    private void newFacadeEditorToolStripMenuItem_Click(object sender, EventArgs e)
    {
        MainWindow.CreateFacadeEditor();
    }

    private void newModbusMasterToolStripMenuItem_Click(object sender, EventArgs e)
    {
        MainWindow.CreateModbusMaster();
    }

    private void newCalibrationToolStripMenuItem_Click(object sender, EventArgs e)
    {
        MainWindow.CreateCalibrationUtility();
    }

    private void newStreamSinkToolStripMenuItem_Click(object sender, EventArgs e)
    {
        MainWindow.CreateStreamSink();
    }

    private void newLCDStreamToolStripMenuItem_Click(object sender, EventArgs e)
    {
        MainWindow.CreateLcdStream();
    }

    private void newBrowserToolStripMenuItem_Click(object sender, EventArgs e)
    {
        MainWindow.CreateBrowser();
    }

    private void newDummyToolStripMenuItem_Click(object sender, EventArgs e)
    {
        MainWindow.CreateDummy();
    }

        
    /// <summary>
    /// Passes the activity to MainWindow.RemoveActivity and leaves the tree node as it is here.
    /// </summary>
    private void removeToolStripMenuItem2_Click(object sender, EventArgs e)
    {
        TreeNode tn = treeView1.SelectedNode;
        if (tn is ActivityNode)
        {
            ActivityNode an = (ActivityNode)tn;
            MainWindow.RemoveActivity(an.Activity);
        }
    }

    private void onlineToolStripMenuItem_Click(object sender, EventArgs e)
    {
        TreeNode tn = (TreeNode)((ToolStripItem)sender).Tag;
        DeviceNode dn = (DeviceNode)tn;
        try
        {
            dn.Device.Online = !dn.Device.Online;
            // The check mark is read back from the device after the toggle. If the setter throws,
            // the message box uses the exception type as its title and the mark stays unchanged.
            onlineToolStripMenuItem.Checked = dn.Device.Online;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, ex.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    #endregion --- Event Handling ---
    #region Windows Forms designer generated code
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The components container holds the image list and the context menus created with it, so
        // disposing it frees them.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private System.Windows.Forms.TreeView treeView1;
    private System.Windows.Forms.ContextMenuStrip devicesRootContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem newTestBenchMenuItem;
    private System.Windows.Forms.ToolStripMenuItem newTestDeviceMenuItem;
    private System.Windows.Forms.ContextMenuStrip deviceContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem toolsDeviceMenuItem;
    private System.Windows.Forms.ToolStripMenuItem tool1ToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem configureTestDeviceMenuItem;
    private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem1;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.ContextMenuStrip activitiesRootContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem openScriptDashboardToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem newScriptEditorToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem newFacadeEditorToolStripMenuItem;
    private System.Windows.Forms.ContextMenuStrip activityContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem activitiesToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem activity1ToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem onlineToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem newModbusMasterToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem newDummyToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem newStreamSinkToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem newCalibrationToolStripMenuItem;
        private ToolStripMenuItem newLCDStreamToolStripMenuItem;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Workspace));
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(components);
            this.devicesRootContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            this.newTestDeviceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newTestBenchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            this.onlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsDeviceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tool1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activitiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activity1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.configureTestDeviceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activitiesRootContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            this.openScriptDashboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newScriptEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.newFacadeEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newModbusMasterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newStreamSinkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newDummyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activityContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            this.removeToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.newLCDStreamToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicesRootContextMenuStrip.SuspendLayout();
            this.deviceContextMenuStrip.SuspendLayout();
            this.activitiesRootContextMenuStrip.SuspendLayout();
            this.activityContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Name = "treeView1";
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // devicesRootContextMenuStrip
            // 
            this.devicesRootContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newTestDeviceMenuItem,
            this.newTestBenchMenuItem,
            this.removeToolStripMenuItem});
            this.devicesRootContextMenuStrip.Name = "testBenchesRootContextMenuStrip";
            resources.ApplyResources(this.devicesRootContextMenuStrip, "devicesRootContextMenuStrip");
            // 
            // newTestDeviceMenuItem
            // 
            this.newTestDeviceMenuItem.Name = "newTestDeviceMenuItem";
            resources.ApplyResources(this.newTestDeviceMenuItem, "newTestDeviceMenuItem");
            this.newTestDeviceMenuItem.Click += new System.EventHandler(this.newDeviceMenuItem_Click);
            // 
            // newTestBenchMenuItem
            // 
            this.newTestBenchMenuItem.Name = "newTestBenchMenuItem";
            resources.ApplyResources(this.newTestBenchMenuItem, "newTestBenchMenuItem");
            this.newTestBenchMenuItem.Click += new System.EventHandler(this.newDeviceFolderMenuItem_Click);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // deviceContextMenuStrip
            // 
            this.deviceContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onlineToolStripMenuItem,
            this.toolsDeviceMenuItem,
            this.activitiesToolStripMenuItem,
            this.removeToolStripMenuItem1,
            this.configureTestDeviceMenuItem});
            this.deviceContextMenuStrip.Name = "testDeviceContextMenuStrip";
            resources.ApplyResources(this.deviceContextMenuStrip, "deviceContextMenuStrip");
            // 
            // onlineToolStripMenuItem
            // 
            this.onlineToolStripMenuItem.Name = "onlineToolStripMenuItem";
            resources.ApplyResources(this.onlineToolStripMenuItem, "onlineToolStripMenuItem");
            this.onlineToolStripMenuItem.Click += new System.EventHandler(this.onlineToolStripMenuItem_Click);
            // 
            // toolsDeviceMenuItem
            // 
            this.toolsDeviceMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tool1ToolStripMenuItem});
            this.toolsDeviceMenuItem.Name = "toolsDeviceMenuItem";
            resources.ApplyResources(this.toolsDeviceMenuItem, "toolsDeviceMenuItem");
            // 
            // tool1ToolStripMenuItem
            // 
            this.tool1ToolStripMenuItem.Name = "tool1ToolStripMenuItem";
            resources.ApplyResources(this.tool1ToolStripMenuItem, "tool1ToolStripMenuItem");
            // 
            // activitiesToolStripMenuItem
            // 
            this.activitiesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.activity1ToolStripMenuItem});
            this.activitiesToolStripMenuItem.Name = "activitiesToolStripMenuItem";
            resources.ApplyResources(this.activitiesToolStripMenuItem, "activitiesToolStripMenuItem");
            // 
            // activity1ToolStripMenuItem
            // 
            this.activity1ToolStripMenuItem.Name = "activity1ToolStripMenuItem";
            resources.ApplyResources(this.activity1ToolStripMenuItem, "activity1ToolStripMenuItem");
            // 
            // removeToolStripMenuItem1
            // 
            this.removeToolStripMenuItem1.Name = "removeToolStripMenuItem1";
            resources.ApplyResources(this.removeToolStripMenuItem1, "removeToolStripMenuItem1");
            this.removeToolStripMenuItem1.Click += new System.EventHandler(this.removeToolStripMenuItem1_Click);
            // 
            // configureTestDeviceMenuItem
            // 
            this.configureTestDeviceMenuItem.Name = "configureTestDeviceMenuItem";
            resources.ApplyResources(this.configureTestDeviceMenuItem, "configureTestDeviceMenuItem");
            this.configureTestDeviceMenuItem.Click += new System.EventHandler(this.configureTestDeviceMenuItem_Click);
            // 
            // activitiesRootContextMenuStrip
            // 
            this.activitiesRootContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openScriptDashboardToolStripMenuItem,
            this.newScriptEditorToolStripMenuItem,
            this.toolStripMenuItem2,
            this.newFacadeEditorToolStripMenuItem,
            this.newModbusMasterToolStripMenuItem,
            this.newCalibrationToolStripMenuItem,
            this.newStreamSinkToolStripMenuItem,
                this.newLCDStreamToolStripMenuItem,
                this.toolStripSeparator1,
            this.newDummyToolStripMenuItem});
            this.activitiesRootContextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.activitiesRootContextMenuStrip, "activitiesRootContextMenuStrip");
            // 
            // openScriptDashboardToolStripMenuItem
            // 
            this.openScriptDashboardToolStripMenuItem.Name = "openScriptDashboardToolStripMenuItem";
            resources.ApplyResources(this.openScriptDashboardToolStripMenuItem, "openScriptDashboardToolStripMenuItem");
            this.openScriptDashboardToolStripMenuItem.Click += new System.EventHandler(this.openScriptDashboardToolStripMenuItem_Click);
            // 
            // newScriptEditorToolStripMenuItem
            // 
            this.newScriptEditorToolStripMenuItem.Name = "newScriptEditorToolStripMenuItem";
            resources.ApplyResources(this.newScriptEditorToolStripMenuItem, "newScriptEditorToolStripMenuItem");
            this.newScriptEditorToolStripMenuItem.Click += new System.EventHandler(this.newScriptEditorToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // newFacadeEditorToolStripMenuItem
            // 
            this.newFacadeEditorToolStripMenuItem.Name = "newFacadeEditorToolStripMenuItem";
            resources.ApplyResources(this.newFacadeEditorToolStripMenuItem, "newFacadeEditorToolStripMenuItem");
            this.newFacadeEditorToolStripMenuItem.Click += new System.EventHandler(this.newFacadeEditorToolStripMenuItem_Click);
            // 
            // newModbusMasterToolStripMenuItem
            // 
            this.newModbusMasterToolStripMenuItem.Name = "newModbusMasterToolStripMenuItem";
            resources.ApplyResources(this.newModbusMasterToolStripMenuItem, "newModbusMasterToolStripMenuItem");
            this.newModbusMasterToolStripMenuItem.Click += new System.EventHandler(this.newModbusMasterToolStripMenuItem_Click);
            // 
            // newCalibrationToolStripMenuItem
            // 
            this.newCalibrationToolStripMenuItem.Name = "newCalibrationToolStripMenuItem";
            resources.ApplyResources(this.newCalibrationToolStripMenuItem, "newCalibrationToolStripMenuItem");
            this.newCalibrationToolStripMenuItem.Click += new System.EventHandler(this.newCalibrationToolStripMenuItem_Click);
            // 
            // newStreamSinkToolStripMenuItem
            // 
            this.newStreamSinkToolStripMenuItem.Name = "newStreamSinkToolStripMenuItem";
            resources.ApplyResources(this.newStreamSinkToolStripMenuItem, "newStreamSinkToolStripMenuItem");
            this.newStreamSinkToolStripMenuItem.Click += new System.EventHandler(this.newStreamSinkToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // newDummyToolStripMenuItem
            // 
            this.newDummyToolStripMenuItem.Name = "newDummyToolStripMenuItem";
            resources.ApplyResources(this.newDummyToolStripMenuItem, "newDummyToolStripMenuItem");
            this.newDummyToolStripMenuItem.Click += new System.EventHandler(this.newDummyToolStripMenuItem_Click);
            // 
            // activityContextMenuStrip
            // 
            this.activityContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem2});
            this.activityContextMenuStrip.Name = "activityContextMenuStrip";
            resources.ApplyResources(this.activityContextMenuStrip, "activityContextMenuStrip");
            // 
            // removeToolStripMenuItem2
            // 
            this.removeToolStripMenuItem2.Name = "removeToolStripMenuItem2";
            resources.ApplyResources(this.removeToolStripMenuItem2, "removeToolStripMenuItem2");
            this.removeToolStripMenuItem2.Click += new System.EventHandler(this.removeToolStripMenuItem2_Click);
            // 
            // newLCDStreamToolStripMenuItem
            // 
            this.newLCDStreamToolStripMenuItem.Name = "newLCDStreamToolStripMenuItem";
            resources.ApplyResources(this.newLCDStreamToolStripMenuItem, "newLCDStreamToolStripMenuItem");
            this.newLCDStreamToolStripMenuItem.Click += new System.EventHandler(this.newLCDStreamToolStripMenuItem_Click);
            // 
            // Workspace
            // 
            this.Controls.Add(this.treeView1);
            this.Name = "Workspace";
            resources.ApplyResources(this, "$this");
            this.devicesRootContextMenuStrip.ResumeLayout(false);
            this.deviceContextMenuStrip.ResumeLayout(false);
            this.activitiesRootContextMenuStrip.ResumeLayout(false);
            this.activityContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Windows Forms designer generated code
    }
}
