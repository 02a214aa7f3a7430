using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using DrareNo;
using Microsoft.Win32;
using Xunit;

namespace IxlogUlcos.Tests
{
    public class ToolkitTests
    {
        static readonly byte[] S19Data = { 0x0A, 0x0A, 0x0D, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        [Fact]
        public void S19RecordBuildsCountAddressDataAndChecksum()
        {
            Assert.Equal("S1137AF00A0A0D0000000000000000000000000061", S19Toolkit.S19Record(1, 0x7AF0, S19Data));
        }

        [Fact]
        public void WriteS19HandsRecordsToTheProcessorAndStopsWhenItRefuses()
        {
            string[] records = { "S00600004844521B", S19Toolkit.S19Record(1, 0x7AF0, S19Data), "S9030000FC" };
            var seen = new List<string>();
            var progress = new List<float>();
            Assert.True(S19Toolkit.WriteS19("u", records, (u, t, a, d) =>
            {
                seen.Add(u + ":" + t + ":" + a.ToString("X") + ":" + (d == null ? "-" : Toolkit.ToHexaString(d)));
                return true;
            }, (s, p) => progress.Add(p)));
            Assert.Equal(new[] { "u:0:0:-", "u:1:7AF0:" + Toolkit.ToHexaString(S19Data) }, seen);
            Assert.Equal(new[] { 2f / 3, 1f }, progress);

            Assert.False(S19Toolkit.WriteS19(null, records, (u, t, a, d) => t == 0, null));
            Assert.False(S19Toolkit.WriteS19(null, new[] { "S5030001FB" }, (u, t, a, d) => true, null));
            // A data byte changed (0D to 0E) under the same checksum.
            Assert.False(S19Toolkit.WriteS19(null, new[] { "S1137AF00A0A0E0000000000000000000000000061" }, (u, t, a, d) => true, null));
        }

        [Fact]
        public void ByteBufferIsFifoStackGoesFirstAndPopTimesOut()
        {
            var buffer = new ByteBuffer { PopTimeout = 50 };
            buffer.Push(new byte[] { 1 });
            buffer.Push(new byte[] { 2 });
            buffer.Stack(new byte[] { 0 });
            Assert.Equal(new byte[] { 0 }, buffer.Pop());
            Assert.Equal(new byte[] { 1 }, buffer.Pop());
            buffer.Clear();
            Assert.Null(buffer.Pop());

            buffer.PopTimeout = 5000;
            new Thread(() => { Thread.Sleep(100); buffer.Push(new byte[] { 3 }); }).Start();
            Assert.Equal(new byte[] { 3 }, buffer.Pop());
        }

        [Fact]
        public void XmlEscapeEncodesNamesAndFilePathsRoundTrip()
        {
            Assert.Equal("a_x0020_b", XMLToolkit.Escape("a b"));
            Assert.Equal("a b", XMLToolkit.Unescape("a_x0020_b"));

            string root = Path.Combine(Path.GetTempPath(), "x & " + Guid.NewGuid());
            string target = Path.Combine(root, "sub & dir", "doc.pdf");
            Assert.Equal(Path.Combine("sub & dir", "doc.pdf"), FilesToolkit.GetRelativePath(root, target));
            Assert.Equal(Path.Combine("..", "doc.pdf"), FilesToolkit.GetRelativePath(Path.Combine(root, "other"), Path.Combine(root, "doc.pdf")));

            string xml = XMLToolkit.FileToXML(root, target, "document");
            Assert.Equal(target, ReadBack(root, xml));
            // The relative src wins over the stored full path: a moved workspace finds its files.
            string moved = Path.Combine(Path.GetTempPath(), "moved");
            Assert.Equal(Path.Combine(moved, "sub & dir", "doc.pdf"), ReadBack(moved, xml));
            Assert.Equal("/abs/doc.pdf", ReadBack(moved, "<document>/abs/doc.pdf</document>"));
        }

        static string ReadBack(string refPath, string xml)
        {
            using (XmlReader r = XmlReader.Create(new StringReader(xml)))
            {
                r.MoveToContent();
                return XMLToolkit.XMLToFile(refPath, r);
            }
        }

        [Fact]
        public void FindFilesFiltersExtensionsAndRecursesOnDemand()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            try
            {
                foreach (string f in new[] { "a.PDF", "b.txt", Path.Combine("sub", "c.vbs") })
                {
                    File.WriteAllText(Path.Combine(root, f), "");
                }
                var found = new List<string>();
                FilesToolkit.FindFilesDelegate cb = (b, d, f) => found.Add((b == root) + ":" + d.Substring(root.Length) + ":" + Path.GetFileName(f));
                string[] ext = { ".pdf", ".vbs" };
                FilesToolkit.FindFiles(root, false, ext, cb, null);
                Assert.Equal(new[] { "True::a.PDF" }, found);
                found.Clear();
                FilesToolkit.FindFiles(root, true, ext, cb, null);
                Assert.Equal(new[] { "True::a.PDF", "True:" + Path.DirectorySeparatorChar + "sub:c.vbs" }, found);
                Assert.ThrowsAny<IOException>(() => FilesToolkit.FindFiles(Path.Combine(root, "none"), true, ext, cb, null));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void SetKeepsEachItemOnceInFirstOccurrenceOrder()
        {
            var set = new Set<int> { 3, 1, 3 };
            set.AddRange(new[] { 2, 1, 2, 4 });
            Assert.Equal(new[] { 3, 1, 2, 4 }, set);
        }

        [Fact]
        public void RegistryValuesAreWrittenReadAndRemovedUnderBaseKey()
        {
            string saved = RegistryToolkit.BaseKey;
            string key = @"Software\IxlogUlcosTests\" + Guid.NewGuid().ToString("N");
            RegistryToolkit.BaseKey = key;
            try
            {
                Assert.Null(RegistryToolkit.ReadValue("v"));
                Assert.Null(Registry.CurrentUser.OpenSubKey(key));
                RegistryToolkit.WriteValue(RegistryToolkit.KeyForScanDir(1), "/data");
                RegistryToolkit.WriteValue("n", (object)42);
                RegistryToolkit.WriteValue("n", (string)null);
                Assert.Equal("/data", RegistryToolkit.ReadValue("scan_dir_1"));
                Assert.Equal(42, RegistryToolkit.ReadValue("n"));
                RegistryToolkit.RemoveValue("n");
                RegistryToolkit.RemoveValue("missing");
                Assert.Null(RegistryToolkit.ReadValue("n"));
            }
            finally
            {
                RegistryToolkit.BaseKey = saved;
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\IxlogUlcosTests", false);
            }
        }

        [Fact]
        public void TolerantUpDownKeepsAValueItsNewMaximumExcludesAndFlagsIt()
        {
            using (var up = new TolerantUpDown())
            {
                up.Maximum = 100;
                up.Value = 80;
                up.Maximum = 50;
                Assert.Equal(80, up.Value);
                Assert.False(up.Valid);
                up.Maximum = 100;
                Assert.True(up.Valid);
            }
        }
    }
}
