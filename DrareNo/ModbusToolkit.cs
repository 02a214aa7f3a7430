/*
 * Builds and checks Modbus protocol units as byte arrays. It makes request PDUs for reading coils
 * and holding registers and for writing coils and registers, validates the matching reply PDUs,
 * and wraps or unwraps PDUs in TCP ADUs (7-byte header) or serial ADUs (slave byte plus CRC). A
 * typical exchange builds a request PDU and wraps it with TcpAdu or SerialAdu. The received bytes
 * then go through ParseTcpAdu or ParseSerialAdu and the matching Check...Reply method before the
 * BytesTo... helpers decode the values. Multi-byte values are handled most significant byte first.
 * Problems surface as exceptions: ModbusReplyException when the slave answers with an exception
 * code, ModbusTransactionException when a reply does not match, and FormatException for short or
 * CRC-failing serial frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DrareNo
{
    public static class ModbusToolkit
    {

        /// <summary>
        /// Allocates a 4-byte buffer and lets the offset overload fill it, so 1.0f becomes 3F 80 00
        /// 00.
        /// </summary>
        public static byte[] FloatToBytes(float val)
        {
            // Target output is Big Endian
            byte[] output = new byte[4];
            FloatToBytes(val, output, 0);
            return output;
        }

        /// <summary>
        /// Writes exactly four bytes at output[offset..offset+3], so the caller must provide room;
        /// the bytes from BitConverter are written in reverse so the most significant byte comes
        /// first.
        /// </summary>
        public static void FloatToBytes(float val, byte[] output, int offset)
        {
            // Convert float to byte[], but natural order is Little Endian
            byte[] LittleEndianValue = System.BitConverter.GetBytes(val);

            // Reverse element order
            output[offset + 0] = LittleEndianValue[3];
            output[offset + 1] = LittleEndianValue[2];
            output[offset + 2] = LittleEndianValue[1];
            output[offset + 3] = LittleEndianValue[0];
        }

        /// <summary>
        /// Returns the two bytes of val high byte first, so 0x1234 gives 12 34.
        /// </summary>
        public static byte[] UShortToBytes(ushort val)
        {
            byte[] output = new byte[2];
            UShortToBytes(val, output, 0);
            return output;
        }
        /// <summary>
        /// Writes two bytes at output[offset] and output[offset+1], high byte first, so callers can
        /// pack several registers into one buffer.
        /// </summary>
        public static void UShortToBytes(ushort val, byte[] output, int offset)
        {
            // Convert ushort to byte[], but natural order is Little Endian
            byte[] LittleEndianValue = System.BitConverter.GetBytes(val);

            // Reverse element order
            output[offset + 0] = LittleEndianValue[1];
            output[offset + 1] = LittleEndianValue[0];
        }

        public static byte[] ShortToBytes(System.Int16 val)
        {
            byte[] output = new byte[2];
            ShortToBytes(val, output, 0);
            return output;
        }

        /// <summary>
        /// Same layout as UShortToBytes but for signed values, so -2 is written as FF FE;
        /// WriteMultipleRegistersRequest uses it to lay out each register.
        /// </summary>
        public static void ShortToBytes(System.Int16 val, byte[] output, int offset)
        {
            // Convert int16 to byte[], but natural order is Little Endian
            byte[] LittleEndianValue = System.BitConverter.GetBytes(val);

            // Reverse element order
            output[offset + 0] = LittleEndianValue[1];
            output[offset + 1] = LittleEndianValue[0];
        }

        /// <summary>
        /// Reads four bytes starting at offset, most significant first, and reverses them into a
        /// scratch buffer for BitConverter.ToSingle; this undoes FloatToBytes.
        /// </summary>
        public static float BytesToFloat(byte[] b, int offset)
        {
            // Input is Big Endian, but C# method needs Little Endian
            byte[] endianConvert = new byte[4];
            endianConvert[0] = b[offset + 3];
            endianConvert[1] = b[offset + 2];
            endianConvert[2] = b[offset + 1];
            endianConvert[3] = b[offset + 0];

            return System.BitConverter.ToSingle(endianConvert, 0);
        }

        /// <summary>
        /// Reads the two bytes at offset as a big-endian unsigned value, so 01 F4 gives 500.
        /// </summary>
        public static ushort BytesToUShort(byte[] b, int offset)
        {
            byte[] endianConvert = new byte[2];
            endianConvert[0] = b[offset + 1];
            endianConvert[1] = b[offset + 0];
            return System.BitConverter.ToUInt16(endianConvert, 0);
        }

        /// <summary>
        /// Reads four bytes at offset as one big-endian unsigned value, such as two consecutive
        /// registers with the first register as the high half.
        /// </summary>
        public static uint BytesToUInt(byte[] b, int offset)
        {
            byte[] endianConvert = new byte[4];
            endianConvert[0] = b[offset + 3];
            endianConvert[1] = b[offset + 2];
            endianConvert[2] = b[offset + 1];
            endianConvert[3] = b[offset + 0];
            return System.BitConverter.ToUInt32(endianConvert, 0);
        }

        /// <summary>
        /// Reads two bytes at offset as a big-endian signed value, so FF FE gives -2.
        /// </summary>
        public static System.Int16 BytesToShort(byte[] b, int offset)
        {
            byte[] endianConvert = new byte[2];
            endianConvert[0] = (byte)b[offset + 1];
            endianConvert[1] = (byte)b[offset + 0];
            return System.BitConverter.ToInt16(endianConvert, 0);
        }

        /// <summary>
        /// Produces exactly length characters. The slice is copied so the caller's buffer stays
        /// unchanged, and bytes outside 32..126, such as zero padding, become spaces, which keeps
        /// the ASCII decoding at one character per byte.
        /// </summary>
        public static string BytesToString(byte[] b, int offset, int length)
        {
            // Copy the desired portion of the byte[] to a new byte[]
            byte[] data = new byte[length];
            Array.Copy(b, offset, data, 0, length);

            // Loop through bytes looking for any non-printable characters
            // Non-printable characters are translated to a space
            for (int i = 0; i < length; i++)
            {
                if ((data[i] < 32) || (data[i] > 126)) // Non-printable
                {
                    data[i] = 32; // Change to space char
                }
            }

            // Translate bytes to chars and put together into a string
            return System.Text.Encoding.ASCII.GetString(data);
        }

        /// <summary>
        /// Function code byte plus byte count byte, then two bytes per register: 10 registers give
        /// 22 bytes.
        /// </summary>
        public static int ReadHoldingRegistersReplyLength(int quantityOfRegisters)
        {
            return 2 + 2 * quantityOfRegisters;
        }

        /// <summary>
        /// Function code, 2-byte starting address and 2-byte quantity echoed by the slave.
        /// </summary>
        public static int ForceMultipleCoilsReplyLength()
        {
            return 5;
        }

        public static int ReadCoilStatusReplyLength(int quantityOfCoils)
        {
            // Coils are packed eight per byte and rounded up: 10 coils give (10 + 7) / 8 = 2 data
            // bytes, so 4 bytes in total.
            return 2 + (quantityOfCoils + 7) / 8;
        }

        /// <summary>
        /// Same 5-byte echo layout as the coil write reply: function code, starting address,
        /// quantity.
        /// </summary>
        public static int WriteMultipleRegistersReplyLength()
        {
            return 5;
        }
        /// <summary>
        /// Verifies the reply PDU to a Write Multiple Registers request.
        /// </summary>
        public static void CheckWriteMultipleRegistersReply(byte[] request, byte[] reply)
        {
            if (reply == null)
            {
                throw new NullReferenceException();
            }

            // The exception check runs before the length check, so a short exception reply raises
            // ModbusReplyException with its cause instead of a mismatch; it also rejects an empty
            // reply with InvalidDataException.
            CheckModbusException(reply);

            // Only the length and function code 16 (0x10) are compared; request is used only to
            // build the exception message.
            if (reply.Length != WriteMultipleRegistersReplyLength())
            {
                throw new ModbusTransactionException(request, reply);
            }
            else
            {
                if (reply[0] != 16)
                {
                    throw new ModbusTransactionException(request, reply);
                }
            }

        }

        /// <summary>
        /// A reply is an exception when bit 7 of its function code is set, e.g. 0x83 for a refused
        /// read of holding registers; at least one byte must exist at offset or
        /// InvalidDataException is thrown.
        /// </summary>
        private static bool IsModbusException(byte[] data, int offset)
        {
            if (data == null)
            {
                throw new NullReferenceException("data is null. cannot verify if data contains a Modbus exception.");
            }

            if (data.Length - offset < 1)
            {
                throw new InvalidDataException("data has not enough bytes. cannot verify if data contains a Modbus exception");
            }

            if ((data[offset] & 0x80) == 0x80)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Turns an exception reply into a ModbusReplyException, which also reads the exception
        /// code in the byte after the function code.
        /// </summary>
        public static void CheckModbusException(byte[] data, int offset)
        {
            if (IsModbusException(data, offset))
            {
                throw new ModbusReplyException(data, offset);
            }
        }

        /// <summary>
        /// Entry point for a PDU whose function code is its first byte.
        /// </summary>
        public static bool IsModbusException(byte[] pdu)
        {
            return IsModbusException(pdu, 0);
        }
        private static void CheckModbusException(byte[] pdu)
        {
            CheckModbusException(pdu, 0);
        }

        /// <summary>
        /// Mirrors CheckWriteMultipleRegistersReply with the same 5-byte length and function code
        /// 15 (0x0F).
        /// </summary>
        public static void CheckForceMultipleCoilsReply(byte[] request, byte[] reply)
        {
            if (reply == null)
            {
                throw new NullReferenceException();
            }
            CheckModbusException(reply);
            if (reply.Length != ForceMultipleCoilsReplyLength())
            {
                throw new ModbusTransactionException(request, reply);
            }
            else
            {
                if (reply[0] != 15)
                {
                    throw new ModbusTransactionException(request, reply);
                }
            }
        }
        #region Request PDU

        public static byte[] ForceMultipleCoilsRequest(int startingAddress, int quantityOfCoils, byte[] data)
        {
            return ForceMultipleCoilsRequest(startingAddress, quantityOfCoils, data, 0);
        }

        /// <summary>
        /// Builds the function 0x0F PDU: address and quantity high byte first, a byte count, then
        /// the packed coil bytes read from data at dataOffset. For 10 coils numberOfBytes is 2 and
        /// the PDU is 8 bytes, so data must hold 2 bytes from dataOffset.
        /// </summary>
        public static byte[] ForceMultipleCoilsRequest(int startingAddress, int quantityOfCoils, byte[] data, int dataOffset)
        {
            int numberOfBytes = (quantityOfCoils + 7) / 8;
            int pduLength = 6 + numberOfBytes;
            byte[] request = new byte[pduLength];
            request[0] = 0x0F;
            // Casting to byte keeps only the low 8 bits, so each 16-bit field is split into its
            // high and low byte.
            request[1] = (byte)(startingAddress >> 8);
            request[2] = (byte)startingAddress;
            request[3] = (byte)(quantityOfCoils >> 8);
            request[4] = (byte)quantityOfCoils;
            request[5] = (byte)((quantityOfCoils + 7) / 8);
            for (int i = 0; i < numberOfBytes; i++)
            {
                request[6 + i] = data[i + dataOffset];
            }
            return request;

        }

        /// <summary>
        /// Function 0x01 request: starting address and quantity of coils, each as two bytes high
        /// first; ReadCoilStatusReplyLength gives the size of the reply.
        /// </summary>
        public static byte[] ReadCoilStatusRequest(int startingAddress, int quantityOfCoils)
        {

            byte[] request = new byte[5];
            request[0] = 0x01;
            request[1] = (byte)(startingAddress >> 8);
            request[2] = (byte)startingAddress;
            request[3] = (byte)(quantityOfCoils >> 8);
            request[4] = (byte)quantityOfCoils;
            return request;
        }

        /// <summary>
        /// Converts quantityOfRegisters values from data[dataOffset] onward into big-endian byte
        /// pairs, then delegates to the byte overload with offset 0.
        /// </summary>
        public static byte[] WriteMultipleRegistersRequest(int startingAddress, int quantityOfRegisters, short[] data, int dataOffset)
        {
            byte[] dataByte = new byte[quantityOfRegisters * 2];

            for (int i = 0; i < quantityOfRegisters; i++)
            {
                ShortToBytes(data[dataOffset + i], dataByte, 2 * i);
            }
            return WriteMultipleRegistersRequest(startingAddress, quantityOfRegisters, dataByte, 0);
        }

        /// <summary>
        /// Function 0x10 PDU: five header bytes plus a byte count, then 2 * quantity data bytes
        /// copied unchanged, so 3 registers make a 12-byte PDU.
        /// </summary>
        public static byte[] WriteMultipleRegistersRequest(int startingAddress, int quantityOfRegisters, byte[] data, int dataOffset)
        {
            int pduLength = 6 + quantityOfRegisters * 2;
            byte[] request = new byte[pduLength];
            request[0] = 0x10;
            request[1] = (byte)(startingAddress >> 8);
            request[2] = (byte)startingAddress;
            request[3] = (byte)(quantityOfRegisters >> 8);
            request[4] = (byte)quantityOfRegisters;
            request[5] = (byte)(2 * quantityOfRegisters);
            Array.Copy(data, dataOffset, request, 6, quantityOfRegisters * 2);
            return request;
        }

        /// <summary>
        /// Function 0x06 PDU of a fixed 5 bytes: register address then value, each high byte first.
        /// </summary>
        public static byte[] WriteSingleRegisterRequest(int address, ushort value)
        {
            int pduLength = 5;
            byte[] request = new byte[pduLength];
            request[0] = 0x06;
            request[1] = (byte)(address >> 8);
            request[2] = (byte)address;
            request[3] = (byte)(value >> 8);
            request[4] = (byte)value;
            return request;
        }

        /// <summary>
        /// Runs the full check, including the byte count.
        /// </summary>
        public static void CheckReadHoldingRegistersReply(byte[] request, byte[] reply, int expectedQuantityOfRegisters)
        {
            CheckReadHoldingRegistersReply(request, reply, expectedQuantityOfRegisters, true);
        }
        /// <summary>
        /// Checks function code 3. With fullCheck the byte count must equal 2 *
        /// expectedQuantityOfRegisters and match the actual length, so 4 registers need reply[1] =
        /// 8 and 10 bytes in total. Passing false accepts any length, and the caller must then read
        /// reply[1] itself.
        /// </summary>
        public static void CheckReadHoldingRegistersReply(byte[] request, byte[] reply, int expectedQuantityOfRegisters, bool fullCheck)
        {
            if (reply == null)
            {
                throw new NullReferenceException();
            }

            // An empty reply is already rejected here, before reply[0] is read.
            CheckModbusException(reply);

            if (reply[0] != 3)
            {
                throw new ModbusTransactionException(request, reply);
            }

            if (fullCheck)
            {
                if ((reply[1] != (2 * expectedQuantityOfRegisters)) || ((reply[1] + 2) != reply.Length))
                {
                    throw new ModbusTransactionException(request, reply);
                }
            }
        }
        /// <summary>
        /// Accepts any reply whose function code is 1 once the exception check passes.
        /// </summary>
        public static void CheckReadCoilStatusReply(byte[] request, byte[] reply, int expectedQuantityOfCoils)
        {
            if (reply == null)
            {
                throw new NullReferenceException();
            }

            CheckModbusException(reply);

            if (reply[0] != 1)
            {
                throw new ModbusTransactionException(request, reply);
            }
        }

        /// <summary>
        /// Function 0x03 request with the same 5-byte layout as ReadCoilStatusRequest; pair it with
        /// CheckReadHoldingRegistersReply.
        /// </summary>
        public static byte[] ReadHoldingRegistersRequest(int startingAddress, int quantityOfRegisters)
        {
            byte[] request = new byte[5];
            request[0] = 0x03;
            request[1] = (byte)(startingAddress >> 8);
            request[2] = (byte)startingAddress;
            request[3] = (byte)(quantityOfRegisters >> 8);
            request[4] = (byte)quantityOfRegisters;
            return request;
        }

        /// <summary>
        /// Function 0x17 PDU: read address and quantity, write address and quantity, a byte count
        /// of 2 * quantityToWrite, then the write data from data[dataOffset]; writing 2 registers
        /// gives a 14-byte PDU.
        /// </summary>
        public static byte[] ReadWriteMultipleRegistersRequest(int readStartingAddress, int quantityToRead, int writeStartingAddress, int quantityToWrite, byte[] data, int dataOffset)
        {
            int pduLength = 10 + quantityToWrite * 2;
            byte[] request = new byte[pduLength];
            request[0] = 0x17;
            request[1] = (byte)(readStartingAddress >> 8);
            request[2] = (byte)readStartingAddress;
            request[3] = (byte)(quantityToRead >> 8);
            request[4] = (byte)quantityToRead;
            request[5] = (byte)(writeStartingAddress >> 8);
            request[6] = (byte)writeStartingAddress;
            request[7] = (byte)(quantityToWrite >> 8);
            request[8] = (byte)quantityToWrite;
            request[9] = (byte)(2 * quantityToWrite);
            Array.Copy(data, dataOffset, request, 10, quantityToWrite * 2);
            return request;
        }
        #endregion
        #region Reply PDU

        /// <summary>
        /// The reply to function 23 carries a byte count in reply[1]; that count plus the two
        /// leading bytes must equal the reply length.
        /// </summary>
        public static void CheckReadWriteMultipleRegistersReply(byte[] request, byte[] reply)
        {
            if (reply == null)
            {
                throw new NullReferenceException();
            }

            CheckModbusException(reply);

            if (reply[0] != 23)
            {
                throw new ModbusTransactionException(request, reply);
            }

            if ((reply[1] + 2) != reply.Length)
            {
                throw new ModbusTransactionException(request, reply);
            }
        }
        #endregion
        #region CRC calculation (for serial framing)
        /// <summary>
        /// Computes the Modbus RTU CRC-16. The register starts at 0xFFFF and each byte is XORed
        /// into its low bits; eight right shifts follow, applying the reflected polynomial 0xA001
        /// whenever the bit shifted out is 1. The result fits in 16 bits, and serial frames store
        /// its low byte first.
        /// </summary>
        public static int Calcul_CRC16(byte[] data, int offset, int length)
        {
            int CRC_Reg;
            byte i, j;

            CRC_Reg = 0xFFFF;
            // 65535

            for (i = 0; i < length; i++)
            {
                CRC_Reg = CRC_Reg ^ data[offset + i];
                for (j = 0; j <= 7; j++)
                {
                    if (Convert.ToBoolean(CRC_Reg & 1))
                    {
                        CRC_Reg = CRC_Reg >> 1;
                        CRC_Reg = CRC_Reg ^ 0xA001;
                        // 40961
                    }
                    else
                    {
                        CRC_Reg = CRC_Reg >> 1;
                    }
                }
            }

            return CRC_Reg;
        }
        #endregion
        /// <summary>
        /// Prepends the 7-byte TCP header: transaction id 0, protocol id 0, a length that counts
        /// the unit id plus the PDU, then the unit id. A 5-byte PDU gives a 12-byte ADU with length
        /// field 6.
        /// </summary>
        public static byte[] TcpAdu(byte slave, byte[] pdu)
        {
            int adu_length = pdu.Length + TcpAduOverhead;
            byte[] adu = new byte[adu_length];

            // (for now, don't deal with proper TCP tagging, as we never
            // have more than one transaction in progress at once)
            UShortToBytes((ushort)0, adu, 0);  // transation id
            UShortToBytes((ushort)0, adu, 2);  // protocol id

            UShortToBytes((ushort)(pdu.Length + 1), adu, 4);  // length
            adu[6] = slave; // unit id

            Array.Copy(pdu, 0, adu, 7, pdu.Length);

            return adu;
        }

        /// <summary>
        /// The serial frame is the slave address, the PDU, then the CRC of both.
        /// </summary>
        public static byte[] SerialAdu(byte slave, byte[] pdu)
        {
            byte[] adu = new byte[pdu.Length + SerialAduOverhead];

            adu[0] = slave;

            int index;
            for (index = 0; index < pdu.Length; ++index)
            {
                adu[SerialPduOffset + index] = pdu[index];
            }

            // The CRC covers the slave byte and the PDU, which are all the bytes written so far.
            int crc = Calcul_CRC16(adu, 0, SerialPduOffset + pdu.Length);

            // The last two bytes hold the CRC low byte then the high byte; subtracting the shifted
            // high byte leaves the low 8 bits, so 0x1234 is stored as 34 12.
            adu[pdu.Length + 2] = (byte)((crc >> 8));
            adu[pdu.Length + 1] = (byte)(crc - (adu[pdu.Length + 2] << 8));

            return adu;
        }

        public static byte[] ParseTcpAdu(byte expectedSlaveAddress, byte[] adu, int expectedPduLength)
        {
            // (don't bother checking unit-id because it typically has no meaning in TCP mode, as
            // there is only one slave, and it's the PC)
            return ParseTcpAdu(adu);
        }

        /// <summary>
        /// Drops the 7-byte header without reading its fields and returns everything after it as
        /// the PDU, so a 7-byte input gives an empty PDU.
        /// </summary>
        public static byte[] ParseTcpAdu(byte[] adu)
        {
            if (adu == null)
            {
                throw new NullReferenceException("ADU is null");
            }

            if (adu.Length < TcpAduOverhead)
            {
                throw new FormatException("not enough bytes for the input to be a valid ADU");
            }


            // (don't bother checking unit-id because it typically has no meaning in TCP mode, as
            // there is only one slave, and it's the PC)
            byte[] pdu = new byte[adu.Length - TcpAduOverhead];
            Array.Copy(adu, TcpPduOffset, pdu, 0, pdu.Length);
            return pdu;
        }

        public static byte[] ParseSerialAdu(byte expectedSlaveAddress, byte[] adu)
        {
            if (adu == null)
            {
                throw new NullReferenceException("ADU is null");
            }

            // At least four bytes are required: slave address, one PDU byte and two CRC bytes.
            if (adu.Length < SerialAduOverhead + 1)
            {
                throw new FormatException("not enough bytes for the input to be a valid ADU");
            }


            // The slave match is enforced only for unicast addresses 1..247; any other expected
            // value, such as 0, skips it.
            if ((expectedSlaveAddress >= 1) && (expectedSlaveAddress <= 247))
            {
                byte unitId = adu[0];
                if (unitId != expectedSlaveAddress)
                {
                    throw new ModbusTransactionException(expectedSlaveAddress, unitId);
                }
            }

            // The CRC is recomputed over everything except the last two bytes and compared low
            // byte first, the order SerialAdu writes.
            int calcCRC = Calcul_CRC16(adu, 0, adu.Length - 2);
            byte calcCRCHi = (byte)(calcCRC >> 8);
            byte calcCRCLo = (byte)(calcCRC - (calcCRCHi << 8));
            if ((adu[adu.Length - 2] != calcCRCLo) || (adu[adu.Length - 1] != calcCRCHi))
            {
                throw new FormatException("Bad CRC");
            }



            // The PDU is the bytes between the slave address and the CRC.
            byte[] pdu = new byte[adu.Length - SerialAduOverhead];
            for (int i = 0; i < adu.Length - SerialAduOverhead; i++)
            {
                pdu[i] = adu[SerialPduOffset + i];
            }

            return pdu;
        }

        /// <summary>
        /// Extracts a Modbus Application Data Unit (Serial Version) with Slave address from a buffer.
        /// </summary>
        public static byte[] ParseSerialAdu(byte expectedSlaveAddress, byte[] bytes, int expectedPduLength)
        {
            if (bytes == null)
            {
                throw new NullReferenceException("ADU is null");
            }

            // Cuts the buffer to the expected PDU plus the slave and CRC bytes, so trailing bytes
            // do not enter the CRC check; a shorter buffer is kept whole and judged by the other
            // overload.
            int aduLength = Math.Min(bytes.Length, expectedPduLength + SerialAduOverhead);

            byte[] refinedBytes = new byte[aduLength];
            Array.Copy(bytes, refinedBytes, aduLength);

            return ParseSerialAdu(expectedSlaveAddress, refinedBytes);
        }

        /// <summary>
        /// Returns a new array holding part1 followed by part2.
        /// </summary>
        public static byte[] Merge(byte[] part1, byte[] part2)
        {
            byte[] merged = new byte[part1.Length + part2.Length];
            Array.Copy(part1, 0, merged, 0, part1.Length);
            Array.Copy(part2, 0, merged, part1.Length, part2.Length);
            return merged;
        }

        /// <summary>
        /// One slave address byte before the PDU and two CRC bytes after it.
        /// </summary>
        public const int SerialAduOverhead = 3;
        public const int SerialPduOffset = 1;
        /// <summary>
        /// The TCP header holds transaction id, protocol id and length (two bytes each) plus the
        /// unit id, and the PDU starts right after it.
        /// </summary>
        public const int TcpAduOverhead = 7;
        public const int TcpPduOffset = 7;
        /// <summary>
        /// Function code with bit 7 set plus one exception code byte.
        /// </summary>
        public const int ModbusExceptionPduLength = 2;

        #region Exceptions

        /// <summary>
        /// Exceptions linked for the modbus protocol (internal and for functionnal data exchanges)
        /// </summary>
        public abstract class ModbusException : Exception
        {
            protected ModbusException()
                : base()
            {
            }
        }

        /// <summary>
        /// Transaction mismatch
        /// </summary>
        public class ModbusTransactionException : ModbusException
        {
            /// <summary>
            /// Built once in the constructor and returned by Message.
            /// </summary>
            private readonly string message;
            /// <summary>
            /// Exception thrown when the reply does not match the request
            /// </summary>
            public ModbusTransactionException(byte[] request, byte[] reply)
            {
                string requestPart = "(null)";
                string replyPart = "null";
                if (request != null)
                {
                    requestPart = Toolkit.ToHexaString(request);
                }
                if (reply != null)
                {
                    replyPart = Toolkit.ToHexaString(reply);
                }
                message = string.Format("Request={0}. Reply={1}.", requestPart, replyPart);
            }
            /// <summary>
            /// Used by ParseSerialAdu when the replying slave address differs from the expected
            /// one.
            /// </summary>
            public ModbusTransactionException(byte reqAddress, byte repAddress)
            {
                message = string.Format("Targetted slave={0}. Replying slave={1}", reqAddress, repAddress);
            }

            public override string Message
            {
                get
                {
                    return message;
                }
            }
        }

        /// <summary>
        /// Raised when the slave fails to respond because the acknowledge bit is true on its reply.
        /// </summary>
        public class ModbusReplyException : ModbusException
        {
            private readonly byte functionCode;
            private readonly byte exceptionCause;
            /// <summary>
            /// Exception thrown when the reply has the highest bit of the function code set to 1
            /// </summary>
            public ModbusReplyException(byte[] pdu)
                : this(pdu, 0)
            {
            }
            /// <summary>
            /// Bit 7 is masked off so FunctionCode is the code that was requested, e.g. 0x83 gives
            /// 3; the cause is read from the next byte, so two bytes must exist from offset.
            /// </summary>
            public ModbusReplyException(byte[] data, int offset)
            {
                functionCode = (byte)(data[offset] & 0x7f);
                exceptionCause = (data[offset + 1]);
            }

            /// <summary>
            /// The function code that was not properly treated by the slave
            /// </summary>
            public byte FunctionCode
            {
                get
                {
                    return functionCode;
                }
            }

            /// <summary>
            /// Strongly recommanded to check the ExceptionCause in order to understand the problem precisely
            /// </summary>
            public byte ExceptionCause
            {
                get
                {
                    return exceptionCause;
                }
            }

            /// <summary>
            /// A textual representation of the exception cause
            /// </summary>
            public string Cause
            {
                // Maps the standard Modbus exception codes to text; codes without a case, such as
                // 7 or 9, return unknown.
                get
                {
                    switch (ExceptionCause)
                    {
                        case (01):
                            return ("ILLEGAL FUNCTION");
                        case (02):
                            return ("ILLEGAL DATA ADDRESS");
                        case (03):
                            return ("ILLEGAL DATA VALUE");
                        case (04):
                            return ("SLAVE DEVICE FAILURE");
                        case (05):
                            return ("ACKNOWLEDGE");
                        case (06):
                            return ("SLAVE DEVICE BUSY");
                        case (08):
                            return ("MEMORY PARITY ERROR");
                        case (10):
                            return ("GATEWAY PATH UNAVAILABLE");
                        case (11):
                            return ("GATEWAY TARGET DEVICE FAILED TO RESPOND");
                        default:
                            return ("unknown");

                    }
                }
            }


        }
        #endregion
    }
}
