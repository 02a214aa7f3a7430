/*
 * Holds static helpers: a version comparer, a firmware-catalog reader, byte and hex conversions,
 * three-way decimal Min/Max, a list shuffle and form centering. The firmware path starts at
 * VerifyUpgrade. It loads the XML, picks the product element by name and finds the current
 * version's element under it. It then picks the best upgrade listed there by means of
 * CompareVersions, and wraps the target version's own element in a FirmwareInfo. One Random
 * instance is created once and used by every ShuffleList call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

namespace DrareNo
{
    public static class Toolkit
    {
        /// <summary>
        /// Created once per process, so every ShuffleList call draws from this one sequence.
        /// </summary>
        private static Random random = new Random();

        /// <summary>
        /// Compare two version numbers.
        /// If 1st version is older, return &lt; 0
        /// If 2nd version is older, return &gt; 0
        /// If versions are equal, return = 0
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static int CompareVersions(string v1, string v2)
        {
            // The pattern is a capturing group, so Regex.Split keeps the separators in the result:
            // "1.2.10" gives ["1", ".", "2", ".", "10"], and a leading non-digit gives a leading
            // empty string, as in "v1" giving ["", "v", "1"].
            Regex regex = new Regex(@"([^\d]+)");
            string[] q1 = regex.Split(v1);
            string[] q2 = regex.Split(v2);
            // Only the sections both strings share are compared pairwise; any extra sections of
            // the longer string matter only through the length difference returned at the end.
            int l = Math.Min(q1.Length, q2.Length);
            for (int i=0; i<l; i++)
            {
                int x1, x2;
                // A separator, an empty section or a digit run too long for int fails TryParse.
                // When both sides fail the pair is skipped, and when only one side fails the
                // method throws.
                bool r1 = int.TryParse(q1[i], out x1);
                bool r2 = int.TryParse(q2[i], out x2);

                // Sections are compared as numbers, not text: "1.10" against "1.9" reaches 10
                // against 9 and returns 1, so the first string counts as newer.
                if (r1 && r2)
                {
                    // if the two section are numbers,
                    // compare them
                    if (x1 != x2)
                    {
                        // The raw difference is returned, not just its sign; FindBestUpgrade only
                        // tests it for > 0.
                        return x1 - x2;
                    }
                }
                else if (r1 || r2)
                {
                    // if only one section is a number,
                    // versions are incomparable
                    throw new ArgumentException("cannot compare versions");
                }
                // if neither section is a number,
                // separators do not matter: just go on
            }

            // one version has more numbers than the other: it is newer
            // example: v1==1024 and v2==1024-BETA2
            return q1.Length - q2.Length;
        }

        /// <summary>
        /// Looks only at direct children named "version" and returns the first whose number
        /// attribute equals targetVersion as an exact string, so "1.0" does not match "1.00".
        /// Returns null when none matches; a version element without a number attribute makes the
        /// .Value access throw.
        /// </summary>
        private static XmlNode FindFirmwareVersion(XmlNode productNode, string targetVersion)
        {
            foreach (XmlNode node in productNode.ChildNodes)
            {
                if (node.Name == "version")
                {
                    string number = node.Attributes["number"].Value;
                    if (number == targetVersion)
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Both bars start at the current version, so only upgrades newer than it are kept. The
        /// newest compatible upgrade wins; an incompatible one is returned only when no compatible
        /// one is newer than the current version. Example: with current 2, a compatible 3 and an
        /// incompatible 5, the result is 3. Null when nothing is newer.
        /// </summary>
        private static XmlNode FindBestUpgrade(XmlNode currentVersionNode)
        {
            string bestVersion = currentVersionNode.Attributes["number"].Value;
            XmlNode bestVersionNode = null;
            XmlNode incompatibleVersionNode = null;
            string incompatibleVersion = bestVersion;

            foreach (XmlNode node in currentVersionNode.ChildNodes)
            {
                if (node.Name == "upgrade")
                {
                    string number = node.Attributes["number"].Value;

                    // by default, version is compatible
                    bool compatible = true;

                    if (node.Attributes["compatible"] != null)
                    {
                        // bool.Parse accepts "true" or "false" in any letter case and throws
                        // FormatException on any other text.
                        compatible = bool.Parse(node.Attributes["compatible"].Value);
                    }

                    // Compatible and incompatible entries each keep their own bar, so a
                    // compatible entry listed later only has to beat the best compatible one.
                    if (compatible && CompareVersions(number, bestVersion) > 0)
                    {
                        bestVersionNode = node;
                        bestVersion = number;
                    }
                    else if (!compatible && CompareVersions(number, incompatibleVersion) > 0)
                    {
                        incompatibleVersionNode = node;
                        incompatibleVersion = number;
                    }
                }
            }

            if (bestVersionNode == null)
            {
                return incompatibleVersionNode;
            }

            return bestVersionNode;
        }

        /// <summary>
        /// Returns the first product element anywhere in the document whose name attribute equals
        /// productName. A null or empty productName never matches, so the result is null and
        /// VerifyUpgrade throws "product not found".
        /// </summary>
        private static XmlNode FindProductToUpgrade(XmlDocument doc, string productName)
        {
            XmlNodeList products = doc.GetElementsByTagName("product");
            foreach (XmlNode productNode in products)
            {
                string name = productNode.Attributes["name"].Value;
                if (!string.IsNullOrEmpty(productName))
                {
                    if (name == productName)
                    {
                        return productNode;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Built from a version element: it keeps that element's number attribute and reads its
        /// comment, file and md5 children, ignoring any other child.
        /// </summary>
        public class FirmwareInfo
        {
            private readonly bool compatible;
            private readonly string number;
            private readonly string filename;
            private readonly string checksum;

            /// <summary>
            /// Compatibility belongs to the upgrade entry, not to the version element, so it is
            /// passed in; the one-argument constructor leaves it false.
            /// </summary>
            internal FirmwareInfo(XmlNode firmwareNode, bool compatible)
                : this(firmwareNode)
            {
                this.compatible = compatible;
            }

            /// <summary>
            /// Maps a language code to comment text. Comments without a lang attribute go under
            /// "default", and a repeated language keeps the last comment read.
            /// </summary>
            private readonly Hashtable comment = new Hashtable();
            internal FirmwareInfo(XmlNode firmwareNode)
            {
                this.number = firmwareNode.Attributes["number"].Value;

                foreach (XmlNode node in firmwareNode.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "comment":
                            System.Xml.XmlAttribute lang = node.Attributes["lang"];
                            string sLang = null;
                            if (lang != null)
                            {
                                sLang = lang.Value;
                            }
                            if (sLang == null) sLang = "default";
                            comment[sLang] = node.InnerText;
                            break;
                        // A repeated file or md5 child overwrites the earlier value; when none is
                        // present FileName or Checksum stays null.
                        case "file":
                            this.filename = node.InnerText;
                            break;
                        case "md5":
                            this.checksum = node.InnerText;
                            break;
                    }
                }
            }
            public string Checksum
            {
                get { return this.checksum; }
            }
            public string Comment
            {
                get {
                    // Looks up the current thread's two-letter UI language code, such as "fr", and
                    // falls back to the "default" entry; null when neither exists.
                    string pattern = comment[Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName] as string;
                    if (pattern == null)
                    {
                        pattern = comment["default"] as string;
                    }
                    return pattern;
                }
            }
            public bool Compatible
            {
                get { return this.compatible; }
            }
            public string FileName
            {
                get { return this.filename; }
            }
            public string Version
            {
                get { return this.number; }
            }
        }

        public class FirmwareInfoException : Exception
        {
            /// <summary>
            /// VerifyUpgrade throws this only when the product has no entry for the current
            /// version; a missing product raises a plain Exception.
            /// </summary>
            public FirmwareInfoException(string message)
                :base(message)
            {
            }
        }

        /// <summary>
        /// Returns null when the current version lists no newer upgrade. It throws when the product
        /// or the current version is missing, and on malformed XML.
        /// </summary>
        public static FirmwareInfo VerifyUpgrade(string productName, string currentVersion, TextReader r)
        {
            // The XmlReader wraps the caller's TextReader and is closed in the finally block on
            // every path, including exceptions thrown by Load or by the lookups.
            XmlReader reader = XmlReader.Create(r);

            try
            {
                // reads XML to verify the firmware upgrade
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                // finds the right XML node for the given product
                XmlNode productToUpgradeNode = FindProductToUpgrade(doc, productName);
                if (productToUpgradeNode == null)
                {
                    throw new Exception("product not found");
                }

                // gets the XML node corresponding to the current version
                XmlNode currentVersionNode = FindFirmwareVersion(productToUpgradeNode, currentVersion);

                if (currentVersionNode == null)
                {
                    throw new FirmwareInfoException(string.Format("Firmware {0} is not defined for {1}", currentVersion, productName));
                }

                // gets the best upgrade that can be done from current version
                XmlNode bestUpgradeNode = FindBestUpgrade(currentVersionNode);

                if (bestUpgradeNode == null)
                {
                    // no upgrade possible
                    return null;
                }

                // Compatibility is read again from the chosen upgrade element with the same
                // default-true rule that FindBestUpgrade used.
                bool compatible = true;

                if (bestUpgradeNode.Attributes["compatible"] != null)
                {
                    compatible = bool.Parse(bestUpgradeNode.Attributes["compatible"].Value);
                }

                // The upgrade element only names the target version. Its file, checksum and
                // comments come from the product's own version element with that number.
                string combustibleVersion = bestUpgradeNode.Attributes["number"].Value;

                // gets all information about the best upgrade
                XmlNode upgradeNode = FindFirmwareVersion(productToUpgradeNode, combustibleVersion);

                return new FirmwareInfo(upgradeNode, compatible);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// The same reference, including two nulls, counts as equal; otherwise lengths and then
        /// elements are compared in order. A single null argument makes the Length access throw.
        /// </summary>
        public static bool AreEquals(decimal[] a1, decimal[] a2)
        {
            if (a1 == a2)
            {
                return true;
            }

            if (a1.Length != a2.Length)
            {
                return false;
            }

            for (int i = 0; i < a1.Length; i++)
            {
                if (a1[i] != a2[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Encoding.ASCII turns characters outside ASCII into '?'. Null or empty input starts as an
        /// empty array and is then padded. Example: "AB" with minBytes 4 and maxBytes 8 gives 41 42
        /// 00 00. A length between the two limits is left unchanged.
        /// </summary>
        public static byte[] StringToBytes_ASCII(string s, int minBytes, int maxBytes)
        {
            byte[] sb;

            if (string.IsNullOrEmpty(s))
            {
                sb = new byte[0];
            }
            else
            {
                sb = Encoding.ASCII.GetBytes(s);
            }

            // pad with zeros up to MinBytes
            if (sb.Length < minBytes)
            {
                // Array.Resize fills the added slots with zero bytes.
                System.Array.Resize<byte>(ref sb, minBytes);
            }
            else if (sb.Length > maxBytes)
            {
                // truncate to MaxBytes
                System.Array.Resize<byte>(ref sb, maxBytes);
            }

            return sb;
        }

        /// <summary>
        /// Writes two uppercase hex digits per byte with no separator, so {0x0A, 0xFF} gives
        /// "0AFF".
        /// </summary>
        public static string ToHexaString(byte[] array)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in array)
            {
                sb.AppendFormat(@"{0:X2}", b);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reverses ToHexaString two characters at a time and accepts either letter case: "0aFF"
        /// gives {0x0A, 0xFF}. The input must have even length, because an odd length makes the
        /// last Substring throw.
        /// </summary>
        public static byte[] HexaStringToBytes(string hexa)
        {
            int length = hexa.Length;
            List<byte> array = new List<byte>();

            for (int i = 0; i < length; i = i + 2)
            {
                string st = hexa.Substring(i, 2);
                byte by = Convert.ToByte(st, 16);
                array.Add(by);
            }

            return array.ToArray();
        }

        /// <summary>
        /// True only for the ASCII letters 'A' to 'Z' and 'a' to 'z'; digits, punctuation and bytes
        /// above 127 give false.
        /// </summary>
        public static bool IsLetter(byte b)
        {
            if ((65 <= b) && (b <= 90))
            {
                return true;
            }
            else if ((97 <= b) && (b <= 122))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// TolerantUpDown uses Min and Max to keep its base range covering the current value and
        /// both strict bounds.
        /// </summary>
        public static decimal Min(decimal d1, decimal d2, decimal d3)
        {
            return Math.Min(d1, Math.Min(d2, d3));
        }

        public static decimal Max(decimal d1, decimal d2, decimal d3)
        {
            return Math.Max(d1, Math.Max(d2, d3));
        }

        /// <summary>
        /// An in-place Fisher–Yates shuffle: walking down from the last index, each slot swaps with
        /// a random index at or below it. The final step at index 0 swaps with itself.
        /// </summary>
        public static void ShuffleList<E>(IList<E> list)
        {
            if (list.Count > 1)
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    E tmp = list[i];
                    int randomIndex = random.Next(i + 1);
                    //Swap elements
                    list[i] = list[randomIndex];
                    list[randomIndex] = tmp;
                }
            }
        }

        /// <summary>
        /// Centers the child control to the provided parent control.
        /// </summary>
        /// <param name="child">The child control to center.</param>
        /// <param name="parent">The parent control to which the child is included.</param>
        public static void Center(Control child, Control parent)
        {
            // The child's outer bounds are set against the parent's client area, so the parent's
            // borders and title bar are not counted. A child larger than the parent gets negative
            // coordinates, and integer division rounds odd differences toward zero.
            Rectangle rChild = child.Bounds;
            Rectangle rParent = parent.ClientRectangle;

            int x = (rParent.Width - rChild.Width) / 2;
            int y = (rParent.Height - rChild.Height) / 2;

            child.Location = new Point(x, y);
        }

        /// <summary>
        /// Accepts only a Form that has an MdiParent and centers it in that parent's client area;
        /// any other control, including a top-level form, throws ArgumentException.
        /// </summary>
        public static void CenterToParent(Control c)
        {
            if (c is Form)
            {
                Form f = (Form)c;
                if (f.MdiParent != null)
                {
                    DrareNo.Toolkit.Center(c, f.MdiParent);
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            else
            {
                throw new ArgumentException();
            }
        }
    }
}
