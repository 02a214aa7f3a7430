using System;
using System.Collections.Generic;

using static DrareNo.ModbusToolkit;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Finds the ULCOS devices behind ULCOS 100 cables: reads the identity block (registers
    /// 18..22) and builds the device its family word names. The tree decodes the identity block
    /// of the 800 only (ZENRETIX_ULCOS_800_Mapping), so only the 800 is identified.
    /// </summary>
    public class ZENRETIX_ULCOS_AutoDetect : AutoDetectHelper
    {
        private const int IDENTITY_REGISTER = 18;
        private const int IDENTITY_REGISTERS_COUNT = 5;

        public ZENRETIX_ULCOS_AutoDetect()
        {
        }

        protected override List<InteractiveObject> DetectAllStreams(List<Exception> exceptions)
        {
            return ZENRETIX_ULCOS_100.DetectAll();
        }

        /// <summary>
        /// Index 0 reads the identity block at the options' slave number (255 by default); there
        /// is nothing more to read.
        /// </summary>
        protected override byte[] ReadIdentifiers(InteractiveStream stream, int index, Object options)
        {
            if (index > 0)
                return null;
            ModbusOptions mo = options as ModbusOptions;
            byte slave = (mo == null) ? (byte)255 : mo.SlaveNumber;
            byte[] request = ReadHoldingRegistersRequest(IDENTITY_REGISTER, IDENTITY_REGISTERS_COUNT);
            byte[] adu = SerialAdu(slave, request);
            byte[] reply;
            stream.StartTransaction();
            try
            {
                stream.SendBytes(adu, 0, adu.Length);
                reply = stream.RecvBytes(ReadHoldingRegistersReplyLength(IDENTITY_REGISTERS_COUNT) + SerialAduOverhead);
            }
            finally
            {
                stream.CommitTransaction();
            }
            if (reply == null)
                throw new ModbusTransactionException(adu, null);
            byte[] pdu = ParseSerialAdu(slave, reply);
            CheckReadHoldingRegistersReply(request, pdu, IDENTITY_REGISTERS_COUNT);
            byte[] block = new byte[2 * IDENTITY_REGISTERS_COUNT];
            Array.Copy(pdu, 2, block, 0, block.Length);
            return block;
        }

        /// <summary>
        /// The family word is bytes 4-5 of the block. Another family gives no device.
        /// </summary>
        public override ZENRETIX_ModbusBasedDevice IdentifyDevice(List<byte[]> identifiers)
        {
            byte[] block = identifiers[0];
            if (BytesToUShort(block, 4) != 800)
                return null;
            ZENRETIX_ULCOS_800 device = new ZENRETIX_ULCOS_800();
            try
            {
                ZENRETIX_ULCOS_800_Mapping.ProcessIdentityRegion(device, block);
            }
            catch
            {
                device.Dispose();
                throw;
            }
            return device;
        }
    }
}
