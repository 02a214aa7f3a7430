/*
 * Tests activities and their helpers without the bench window. They cover alias lookup in an
 * IOList, console events under concurrent subscription, and round trips of facades, calibration
 * tables, titles and device links through Export and Import. Each file comes from Temp and is
 * deleted at the end or in finally. Streams registered in DeviceRegistry are unregistered the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DrareNo.SETLINE2;
using Xunit;

namespace IxlogUlcos.Tests
{
    public class ActivityTests
    {
        /// <summary>
        /// Builds a new name in the temp folder from a fresh GUID on every call, so tests never
        /// share a file. The file itself is not created here.
        /// </summary>
        static string Temp() { return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"); }

        /// <summary>
        /// Searches depth-first. It returns c itself when c is already a T, otherwise the first
        /// match in Controls order, and null when the tree holds none.
        /// </summary>
        static T Find<T>(Control c) where T : Control
        {
            if (c is T) return (T)c;
            foreach (Control k in c.Controls) { T r = Find<T>(k); if (r != null) return r; }
            return null;
        }

        [Fact]
        public void ScriptsFindTheirDevicesByAlias()
        {
            ScriptConsole a = new ScriptConsole(), b = new ScriptConsole();
            a.Alias = "Pump"; b.Alias = "Meter";
            IOList list = new IOList(new List<InteractiveObject> { a, b });
            // Lookup by Alias returns the very same instance. The lowercase query returning null
            // shows the match is case-sensitive.
            Assert.Same(b, list.get("Meter"));
            Assert.Null(list.get("meter"));
        }

        [Fact]
        public void ConsoleDeliversEveryLineWhileOtherListenersComeAndGo()
        {
            ScriptConsole console = new ScriptConsole();
            int seen = 0;
            console.DebugAdded += delegate { Interlocked.Increment(ref seen); };
            bool done = false;
            // Adds and removes a second handler until the writers finish, so every raise races
            // with a change to the subscriber list.
            Thread churn = new Thread(() => { ScriptConsoleEventHandler h = s => { }; while (!Volatile.Read(ref done)) { console.DebugAdded += h; console.DebugAdded -= h; } });
            churn.Start();
            Thread[] writers = Enumerable.Range(0, 4).Select(i => new Thread(() => { for (int n = 0; n < 2000; n++) console.Debug = "x"; })).ToArray();
            foreach (Thread t in writers) t.Start();
            foreach (Thread t in writers) t.Join();
            Volatile.Write(ref done, true);
            churn.Join();
            // Four writers of 2000 lines each make 8000. No line may be lost to the churn.
            Assert.Equal(8000, seen);
        }

        [Fact]
        public void FacadesComeBackWidgetForWidgetFromFacadeFilesAndWorkspaces()
        {
            string[] types = { "StringControl", "NumericControl", "BooleanControl", "PictureControl", "StateControl", "LineControl", "LinkControl" };
            FacadeEditor editor = new FacadeEditor();
            for (int i = 0; i < types.Length; i++)
            {
                // Only the label gets its text through a constructor. The others come from
                // FacadeControl.Create by type name, and the order of types is the order expected
                // back.
                FacadeControl c = types[i] == "StringControl" ? new StringControl("Hello") : FacadeControl.Create(types[i]);
                // Widgets are placed 30 pixels apart, so index 3 sits at Y = 90, the value checked
                // after the round trip.
                c.Bounds = new System.Drawing.Rectangle(10, 30 * i, 60, 20);
                editor.Renderer.Controls.Add(c);
            }
            string fac = Temp(), ws = Temp();
            // Labels keep one text per UI language, named by the culture (the invariant one has none).
            System.Globalization.CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
            // The same fixed culture is used for export and import. The finally block restores the
            // thread's original culture for other tests.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // There are two routes: the renderer alone writes a facade file and the editor
                // writes a workspace. Each is read back by its own kind of object.
                editor.Renderer.Export(fac);
                editor.Export(ws);
                FacadeRenderer viewer = new FacadeRenderer();
                viewer.Import(fac);
                FacadeEditor restored = new FacadeEditor();
                restored.Import(ws);
                foreach (FacadeRenderer r in new[] { viewer, restored.Renderer })
                {
                    Assert.Equal(types, r.FacadeControls.Select(c => c.GetType().Name));
                    Assert.Equal(90, r.FacadeControls[3].Bounds.Y);
                    Assert.Equal("Hello", r.FacadeControls[0].Text);
                }
            }
            finally { Thread.CurrentThread.CurrentUICulture = ui; File.Delete(fac); File.Delete(ws); }
        }

        [Fact]
        public void CalibrationTableAndStreamComeBackFromTheWorkspace()
        {
            LoopStream stream = new LoopStream();
            stream.DisplayName = "Bench line";
            DeviceRegistry.Register(stream);
            string ws = Temp(), again = Temp();
            try
            {
                // The file is written by hand in UTF-16, then exported and imported again, so the
                // last import reads a file the tool wrote itself.
                File.WriteAllText(ws, "<activity name=\"calibration_utility\" title=\"\"><calibration connection=\"Bench line\">"
                    + "<step name=\"zero\" function=\"7001.5\" code=\"3\" subcode=\"2\" register=\"-1\" /></calibration></activity>", System.Text.Encoding.Unicode);
                CalibrationUtility cu = new CalibrationUtility();
                cu.Import(ws);
                cu.Export(again);
                CalibrationUtility restored = new CalibrationUtility();
                restored.Import(again);
                DataGridViewRow row = Find<DataGridView>(restored.ActivityUI).Rows[0];
                // After two imports each cell keeps its column's type (string, float, byte,
                // ushort, int) rather than text.
                Assert.Equal(new object[] { "zero", 7001.5f, (byte)3, (ushort)2, -1 }, row.Cells.Cast<DataGridViewCell>().Take(5).Select(c => c.Value));
                // The saved stream is chosen again: the tool now vetoes its removal.
                Assert.False(restored.RemoveFromActivity(new object[] { stream }, true));
            }
            finally { DeviceRegistry.Unregister(stream); File.Delete(ws); File.Delete(again); }
        }

        [Fact]
        public void ActivityTitleWithQuotesAndAmpersandComesBackFromItsFile()
        {
            string file = Temp();
            try
            {
                // Quotes, ampersand and angle brackets must survive the trip through the XML file
                // unchanged.
                new DummyActivity { InstanceTitle = "Pump \"A\" & <B>" }.Export(file);
                var b = new DummyActivity();
                b.Import(file);
                Assert.Equal("Pump \"A\" & <B>", b.InstanceTitle);
            }
            finally { File.Delete(file); }
        }

        class SiblingActivity : DummyActivity
        {
            public readonly List<string> Seen = new List<string>();
            /// <summary>
            /// Records the element name at each call, so the list shows which children the base
            /// reader handed over and in what order.
            /// </summary>
            protected override void ReadXML(string srcFile, System.Xml.XmlReader input) { Seen.Add(input.Name); }
        }

        [Fact]
        public void ActivityReadsEverySiblingWrittenWithoutWhitespaceAndReleasesItsFile()
        {
            var a = new SiblingActivity();
            string file = Temp();
            // There is no whitespace between the children, so each element starts right after the
            // previous one ends.
            File.WriteAllText(file, "<activity name=\"dummy\" title=\"A\"><a/><b/><c/></activity>", System.Text.Encoding.Unicode);
            a.Import(file);
            Assert.Equal("a,b,c", string.Join(",", a.Seen));
            // Deleting right after Import only succeeds once the reader has closed the file.
            File.Delete(file);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void LabelTextReadsBackRightAfterItIsSet()
        {
            var c = new StringControl("Hello");
            c.Text = "One";
            c.Text = "Two";
            // After two sets in a row, the getter must return the latest value.
            Assert.Equal("Two", c.Text);
        }

        [Fact]
        public void FacadeViewerOfADeviceNamedWithAnAmpersandComesBackFromTheWorkspace()
        {
            LoopStream stream = new LoopStream();
            // The name holds an ampersand and quotes, so the device reference stored in the
            // workspace must survive escaping to find this stream again.
            stream.DisplayName = "Pump & \"valve\"";
            DeviceRegistry.Register(stream);
            string ws = Temp();
            try
            {
                new FacadeViewer(stream, null).Export(ws);
                FacadeViewer restored = new FacadeViewer();
                restored.Import(ws);
                // The private facadeDevice field, read by reflection, must hold the registered
                // instance itself after import.
                Assert.Same(stream, typeof(FacadeViewer).GetField("facadeDevice",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(restored));
            }
            finally { DeviceRegistry.Unregister(stream); File.Delete(ws); }
        }
    }
}
