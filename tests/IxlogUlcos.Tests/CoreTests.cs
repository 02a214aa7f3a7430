/*
 * Tests the device core. It covers property events, state levels, transactions across threads,
 * FairMutex ordering, the device registry, stream receive and timeout, the configuration dialog,
 * export and import, and configuration panels. Dev is a minimal InteractiveObject that logs
 * connect, disconnect and transaction start and commit, so tests can assert the call sequence.
 * LoopStream keeps every send in an in-memory queue and hands chunks back on receive, waiting up
 * to ReadTimeout. Classes in the shared WinForms collection don't run in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DrareNo;
using DrareNo.SETLINE2;
using Xunit;

namespace IxlogUlcos.Tests
{
    public class Dev : InteractiveObject
    {
        public readonly List<string> Log = new List<string>();
        /// <summary>
        /// Sets LockTransactionTimeout to 100, so a start that can't get the transaction gives up
        /// quickly in the threaded tests.
        /// </summary>
        public Dev() { LockTransactionTimeout.Update(100); }
        public override string Manufacturer { get { return "Acme"; } }
        public override string ProductDesignation { get { return "X1"; } }
        public override ToolStripItem[] MenuItems { get { return new ToolStripItem[0]; } }
        protected override void Connect() { Log.Add("connect"); }
        protected override void Disconnect() { Log.Add("disconnect"); }
        /// <summary>
        /// "start" is logged only after the base start returns, and "commit" before the base
        /// commit, so a refused start logs nothing.
        /// </summary>
        public override void StartTransaction() { base.StartTransaction(); Log.Add("start"); }
        public override void CommitTransaction() { Log.Add("commit"); base.CommitTransaction(); }
    }

    /// <summary>A loopback stream: what is sent comes back, one chunk per RecvBytes, or null after ReadTimeout.</summary>
    class LoopStream : InteractiveStream
    {
        readonly Queue<byte[]> chunks = new Queue<byte[]>();
        public override string Manufacturer { get { return "Acme"; } }
        public override string ProductDesignation { get { return "Loop"; } }
        public override ToolStripItem[] MenuItems { get { return new ToolStripItem[0]; } }
        protected override void Connect() { }
        protected override void Disconnect() { }
        public override string LastError { get { return null; } }
        public override int PreferredPacketSize { get { return 64; } }
        public override bool SupportsMultipleDevices { get { return false; } }
        public override bool SendBytes(byte[] array, int offset, int length)
        {
            // Copies the requested slice, so later changes to the caller's array don't alter the
            // queued chunk, then wakes any receiver waiting in RecvBytes.
            lock (chunks) { chunks.Enqueue(array.Skip(offset).Take(length).ToArray()); Monitor.PulseAll(chunks); }
            return true;
        }
        public override byte[] RecvBytes()
        {
            lock (chunks)
            {
                // Waits at most once, up to ReadTimeout; a timeout, or a wake with the queue still
                // empty, returns null.
                if (chunks.Count == 0) Monitor.Wait(chunks, ReadTimeout);
                return chunks.Count == 0 ? null : chunks.Dequeue();
            }
        }
    }

    [Collection("WinForms")]
    public class CoreTests
    {
        [Fact]
        public void UpdateWriteAndChangeNotification()
        {
            var dev = new Dev();
            var p = dev.AliasProperty;
            var seen = new List<string>();
            p.PropertyUpdated += (s, e) => seen.Add("updated");
            p.PropertyWritten += (s, e) => seen.Add("written");
            p.PropertyChanged += (s, e) => seen.Add("changed");
            p.Update("a");
            p.Write("b");
            p.Write("b");
            p.IsSupported = false;
            Assert.Equal(new[] { "updated", "written", "updated", "changed" }, seen);
            // Two GoOnline calls give two tokens; the device connects once and disconnects only
            // when the last token goes offline, as the log shows.
            Guid g1 = dev.GoOnline(), g2 = dev.GoOnline();
            dev.GoOffline(g1);
            Assert.True(dev.Online);
            dev.GoOffline(g2);
            Assert.Equal(new[] { "connect", "disconnect" }, dev.Log);
        }

        [Fact]
        public void StateLevelsAndRepeatedErrorFiresOnce()
        {
            var state = new Dev().StateProperty;
            int fired = 0;
            state.PropertyUpdated += (s, e) => fired++;
            state.Set(IOStateLevels.WARNING, "w", "low signal");
            state.Set(IOStateLevels.ERROR, "e", "no reply");
            // Repeating the same level, key and text raises no update, so fired counts 2.
            state.Set(IOStateLevels.ERROR, "e", "no reply");
            Assert.Equal(2, fired);
            Assert.Equal(IOStateLevels.ERROR, state.State);
            Assert.Equal("no reply", state.StateString.Trim());
            // Resetting key e falls back to the warning still set under key w; setting w to NORMAL
            // clears that too.
            state.Reset("e");
            Assert.Equal(IOStateLevels.WARNING, state.State);
            state.Set(IOStateLevels.NORMAL, "w", null);
            Assert.Equal(IOStateLevels.NORMAL, state.State);
        }

        [Fact]
        public void TransactionIsExclusiveReentrantAndSurvivesAFailedStart()
        {
            var dev = new Dev();
            dev.StartTransaction();
            // Reentrant: the owning thread starts twice and must commit twice before another
            // thread can start.
            dev.StartTransaction();
            Exception failed = null;
            // This thread's start times out, and its commit in finally, for a transaction it never
            // got, must not release the owner's hold.
            var other = new Thread(() =>
            {
                try { dev.StartTransaction(); }
                catch (TransactionException e) { failed = e; }
                finally { dev.CommitTransaction(); }
            });
            other.Start();
            other.Join();
            Assert.NotNull(failed);
            dev.CommitTransaction();
            bool got = false;
            other = new Thread(() => { try { dev.StartTransaction(); got = true; } catch (TransactionException) { } });
            other.Start();
            other.Join();
            // Still refused after one commit for two starts.
            Assert.False(got);
            dev.CommitTransaction();
            // After the second commit the transaction is free, and another thread can start and
            // commit.
            other = new Thread(() => { dev.StartTransaction(); got = true; dev.CommitTransaction(); });
            other.Start();
            other.Join();
            Assert.True(got);
        }

        [Fact]
        public void FairMutexHandsOnInArrivalOrderWithoutBarging()
        {
            var m = new FairMutex();
            // WaitOne(0) tries without waiting; the main thread takes m first.
            Assert.True(m.WaitOne(0));
            var order = new List<string>();
            var hold = new ManualResetEvent(false);
            // Each waiter spins until its thread blocks in WaitOne, so b is queued strictly before
            // c.
            Func<string, Thread> waiter = name =>
            {
                var t = new Thread(() => { m.WaitOne(Timeout.Infinite); lock (order) order.Add(name); hold.WaitOne(); m.ReleaseMutex(); });
                t.Start();
                while (t.ThreadState != System.Threading.ThreadState.WaitSleepJoin) Thread.Sleep(1);
                return t;
            };
            Thread b = waiter("b"), c = waiter("c");
            // On release the mutex passes to b, the longest waiter, so an immediate WaitOne(0)
            // from this thread can't barge in and fails.
            m.ReleaseMutex();
            Assert.False(m.WaitOne(0));
            // Each waiter records its turn and then blocks on hold, so the order shows who got the
            // mutex first, not who finished first.
            hold.Set();
            b.Join();
            c.Join();
            Assert.Equal(new[] { "b", "c" }, order);
        }

        [Fact]
        public void RegistryRegistersFindsAndUnregisters()
        {
            var dev = new Dev();
            dev.DisplayName = "bench dev";
            Assert.True(DeviceRegistry.Register(dev));
            // Registering the same device again returns false.
            Assert.False(DeviceRegistry.Register(dev));
            Assert.Same(dev, DeviceRegistry.FindDeviceByDisplayName("bench dev"));
            // Dev is found among its own type and not among InteractiveStream devices, which it
            // doesn't derive from.
            Assert.Contains(dev, DeviceRegistry.FindDevicesOfType(typeof(Dev), true));
            Assert.DoesNotContain(dev, DeviceRegistry.FindDevicesOfType(typeof(InteractiveStream), false));
            Assert.True(DeviceRegistry.Unregister(dev));
            Assert.False(DeviceRegistry.IsRegistered(dev));
        }

        [Fact]
        public void StreamReceivesWhatWasSentAndTimesOut()
        {
            var s = new LoopStream();
            s.DeviceIdentifier = "loop0";
            s.ReadTimeout = 50;
            // Six bytes, then bytes 2..7 of an 8-byte array, queue 12 bytes in two chunks;
            // RecvBytes(10) returns all 12 and leaves State at WARNING.
            s.SendBytes(new byte[6], 0, 6);
            s.SendBytes(new byte[8], 2, 6);
            Assert.Equal(12, s.RecvBytes(10).Length);
            Assert.Equal(IOStateLevels.WARNING, s.State);
            var watch = Stopwatch.StartNew();
            // With the queue empty the receive waits ReadTimeout (50 ms, 45 allowed for timer
            // slack), returns null and puts State back to NORMAL.
            Assert.Null(s.RecvBytes(4));
            Assert.True(watch.ElapsedMilliseconds >= 45);
            Assert.Equal(IOStateLevels.NORMAL, s.State);
        }

        /// <summary>
        /// OK renames inside a transaction; Cancel leaves the default name and makes no calls; OK
        /// while another thread holds the transaction changes nothing.
        /// </summary>
        [Theory]
        [InlineData("okButton", "Renamed", "start,commit", false)]
        [InlineData("cancelButton", "Acme - X1", "", false)]
        [InlineData("okButton", "Acme - X1", "", true)]
        public void ConfigureDialogShowsPanelsAndAppliesInATransaction(string button, string name, string log, bool busy)
        {
            var dev = new Dev();
            if (busy)
            {
                // The holder thread starts a transaction and ends without committing, so the
                // transaction stays held by a finished thread.
                var holder = new Thread(dev.StartTransaction);
                holder.Start();
                holder.Join();
                // Clears the start logged by the holder so only the dialog's calls are checked.
                dev.Log.Clear();
            }
            // closes the error box a failed start shows
            var timer = new System.Windows.Forms.Timer { Interval = 300, Enabled = true };
            // ToArray snapshots OpenForms, because closing forms changes the collection being
            // looped over.
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) if (!(f is ConfigureDeviceDialog)) f.Close(); };
            using (var dialog = new ConfigureDeviceDialog(dev))
            {
                var tabs = (TabControl)dialog.Controls.Find("configurationTabs", true)[0];
                Assert.Equal("Object", tabs.TabPages[0].Text);
                var box = (TextBox)dialog.Controls.Find("displayNameTextBox", true)[0];
                // The default display name joins Manufacturer and ProductDesignation with " - ".
                Assert.Equal("Acme - X1", box.Text);
                box.Text = "Renamed";
                // Clicked from Shown, because ShowDialog blocks until the dialog closes.
                dialog.Shown += (s, e) => ((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
                dialog.ShowDialog();
            }
            timer.Dispose();
            Assert.Equal(name, dev.DisplayName);
            Assert.Equal(log, string.Join(",", dev.Log));
        }

        [Fact]
        public void GoOnlineAfterClearStateTakesTheDeviceOnlineAgain()
        {
            var dev = new Dev();
            dev.GoOnline();
            // ClearState leaves the device offline; a new GoOnline must bring it online again.
            dev.ClearState();
            Assert.False(dev.Online);
            dev.GoOnline();
            Assert.True(dev.Online);
        }

        [Fact]
        public void NameAndAliasWithQuotesAndAmpersandComeBackFromTheirFile()
        {
            string file = System.IO.Path.GetTempFileName();
            try
            {
                // Quotes, angle brackets and ampersands must survive Export followed by Import.
                var d1 = new Dev { DisplayName = "Pump \"A\" <1> & co", Alias = "a&b" };
                d1.Export(file);
                var d2 = new Dev();
                d2.Import(file);
                Assert.Equal(("Pump \"A\" <1> & co", "a&b"), (d2.DisplayName, d2.Alias));
            }
            finally { System.IO.File.Delete(file); }
        }

        class SyncPanel : ConfigurationPanel
        {
            /// <summary>
            /// An IPWFCI built with two no-op delegates; only its Synchronized flag matters here.
            /// </summary>
            public readonly IPWFCI Set = new IPWFCI(o => { }, o => { });
            public SyncPanel() { Add(Set); }
            /// <summary>
            /// These two members expose the protected Apply and Synchronized to the test.
            /// </summary>
            public void ApplyNow() => Apply();
            public bool IsSynchronized => Synchronized;
        }

        [Fact]
        public void ApplyLeavesTheConfigurationPanelSynchronized()
        {
            using (var panel = new SyncPanel())
            {
                panel.Populate(null);
                // One unsynchronized item makes the whole panel unsynchronized, and Apply must set
                // it back.
                panel.Set.Synchronized = false;
                Assert.False(panel.IsSynchronized);
                panel.ApplyNow();
                Assert.True(panel.IsSynchronized);
            }
        }
    }
}
