/*
 * Reads and writes Motorola S-record text. WriteS19 walks the records, validates each S1 data
 * record and passes its address and bytes to a caller-supplied S19Processor, reporting progress
 * through UpgradeProgress. S19Record builds one record string in the same format, and
 * S19FileDialog lets the user pick a file. WriteS19 accepts only S0, S1 and S9 records, and any
 * failure makes it return false at once.
 */
using System;
using System.Text;
using System.Windows;
using System.IO;
using System.Windows.Forms;
using System.Globalization;


namespace DrareNo
{
    public static class S19Toolkit
    {
        /// <summary>
        /// Return false to stop processing; recType is 0 for S0 and 1 for S1.
        /// </summary>
        public delegate bool S19Processor(object userObject, int recType, uint addr, byte[] data);
        public delegate void UpgradeProgress(string status, float percent);

        // Parsing the S19 file
        public static Boolean WriteS19(object userObject, string[] records, S19Processor proc, UpgradeProgress update)
        {
            int idx = 0;
            float pcnt;

            foreach (string record in records)
            {
                idx++;
                // Fraction of records reached so far, e.g. record 5 of 20 gives 0.25.
                pcnt = (float)idx / (float)records.Length;
                string recType;
                string stringWhole;
                int count;
                string stringData;
                string stringChecksum;

                recType = record.Substring(0, 2);
                stringWhole = record.Substring(2, 2);
                // The count byte covers the address, data and checksum bytes.
                count = int.Parse(stringWhole, NumberStyles.HexNumber);
                
                switch (recType)
                {
                    case "S0":
                        if (!proc(userObject, 0, 0, null))
                        {
                            return false;
                        }
                        break;

                    case "S1":
                        {
                            string stringAddress;
                            uint address;
                            // This is data record
                            // Extract the address from the 16-bit hex
                            stringAddress = record.Substring(4, 4);
                            // The data spans 2 * count - 6 hex characters after the address: count
                            // 0x13 (19) minus two address bytes and one checksum byte leaves 16
                            // bytes.
                            address = uint.Parse(stringAddress, NumberStyles.HexNumber);
                            // Get the data as hex string
                            stringData = record.Substring(8, (2 * count) - 6);
                            // Get the checksum (8-bits hex)
                            stringChecksum = record.Substring(record.Length - 2, 2);

                            // Extract the data
                            Byte[] data = new Byte[stringData.Length / 2];
                            for (int i = 0; i < data.Length; i++)
                            {
                                data[i] = Byte.Parse(stringData.Substring(2 * i, 2), NumberStyles.HexNumber);
                            }

                            // Verify the checksum: ones' complement of the byte sum of count, address and data
                            byte sum = (byte)(count + (address >> 8) + address);
                            foreach (byte datum in data)
                            {
                                sum += datum;
                            }
                            if ((byte)~sum != Byte.Parse(stringChecksum, NumberStyles.HexNumber))
                            {
                                return false;
                            }

                            // Progress is reported before the record is processed, with no status
                            // text.
                            if(update != null)
                                update(null, pcnt);

                            if (!proc(userObject, 1, address, data))
                            {
                                return false;
                            }
                        }
                        break;

                    // The end record only reports completion; its address and checksum are not
                    // read.
                    case "S9":
                        if (update != null)
                            update(null, 1);
                        break;

                    default:
                        // Unknown type
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Opens in the executable's folder with *.s19 preselected; returns the chosen path, or
        /// null when the dialog is not confirmed.
        /// </summary>
        public static string S19FileDialog()
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                // Set the file filter
                string initialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
                fileDialog.InitialDirectory = initialDirectory;
                fileDialog.Filter = "S19 files (*.s19)|*.s19|All files (*.*)|*.*";
                fileDialog.FilterIndex = 1;

                // Supported file found
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    return fileDialog.FileName;
                }
                return null;
            }
        }

        /// <summary>
        /// Builds what WriteS19 parses: type digit, a count of 3 + data bytes, 4-digit address,
        /// data and a ones' complement checksum. Type 1, address 0x0100 and data AA give count 4,
        /// sum 0xAF and the record S1040100AA50.
        /// </summary>
        public static string S19Record(int recType, UInt32 addr, byte[] data)
        {
            StringBuilder rec = new StringBuilder();
            byte checksum = 0;

            // Type
            rec.Append("S");
            rec.AppendFormat("{0:0}", recType);

            // Length
            byte count = (byte)(3 + data.Length);
            rec.AppendFormat("{0:X2}", count);
            checksum += count;

            // Address (only 16-bit supported)
            rec.AppendFormat("{0:X4}", addr);
            checksum += (byte)(addr >> 8);
            checksum+= (byte)addr;

            // Data
            foreach (byte datum in data)
            {
                rec.AppendFormat("{0:X2}", datum);
                checksum += datum;
            }

            // Checksum
            rec.AppendFormat("{0:X2}", (byte)~checksum);

            return rec.ToString();
        }
    }
}
