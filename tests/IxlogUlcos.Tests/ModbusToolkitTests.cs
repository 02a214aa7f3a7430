/*
 * Checks the Modbus helpers imported from ModbusToolkit. They build request PDUs and wrap them in
 * serial frames (address, PDU, CRC) or TCP frames (MBAP header), then parse those frames back with
 * address and length checks. They also validate replies by function code and length, and convert
 * numbers and text to and from big-endian bytes. Each test builds a frame with one helper and
 * feeds it to the matching parser, so a change on either side shows up as a mismatch.
 */
using System;
using DrareNo;
using Xunit;
using static DrareNo.ModbusToolkit;

namespace IxlogUlcos.Tests
{
    public class ModbusToolkitTests
    {
        /// <summary>
        /// Function 3 (read holding registers), start address 0 and count 10, each as a big-endian
        /// 16-bit pair; the PDU every frame test wraps.
        /// </summary>
        static readonly byte[] ReadTenRegisters = { 0x03, 0x00, 0x00, 0x00, 0x0A };

        [Fact]
        public void SerialAduCarriesCrc16LowByteFirstAndParsesBack()
        {
            Assert.Equal(ReadTenRegisters, ReadHoldingRegistersRequest(0, 10));
            byte[] adu = SerialAdu(1, ReadTenRegisters);
            // Unit 1, the five PDU bytes, then the two CRC bytes with the low byte first.
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A, 0xC5, 0xCD }, adu);
            // Parsing with the matching unit strips the address and the CRC and returns the bare
            // PDU.
            Assert.Equal(ReadTenRegisters, ParseSerialAdu(1, adu));
            // Broadcast/out-of-range expected address accepts any unit; trailing bytes are cut.
            Assert.Equal(ReadTenRegisters, ParseSerialAdu(0, Merge(adu, new byte[] { 0x55 }), 5));
        }

        [Fact]
        public void SerialAduRejectsBadCrcWrongSlaveAndShortFrames()
        {
            byte[] adu = SerialAdu(1, ReadTenRegisters);
            // A reply from unit 1 when unit 2 was asked is a transaction error rather than a
            // format error, and its message names both addresses.
            Assert.Equal("Targetted slave=2. Replying slave=1",
                Assert.Throws<ModbusTransactionException>(() => ParseSerialAdu(2, adu)).Message);
            // Flipping every bit of the CRC's high byte breaks the checksum, so the frame is
            // rejected as malformed.
            adu[7] ^= 0xFF;
            Assert.Throws<FormatException>(() => ParseSerialAdu(1, adu));
            // Three bytes are too short for an address, a function code and a two-byte CRC.
            Assert.Throws<FormatException>(() => ParseSerialAdu(1, new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void TcpAduHasMbapHeaderAndParsesBack()
        {
            byte[] adu = TcpAdu(5, ReadTenRegisters);
            // MBAP header: transaction id 0, protocol id 0, length 6 (the unit byte plus five PDU
            // bytes), then unit 5.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 6, 5, 0x03, 0x00, 0x00, 0x00, 0x0A }, adu);
            Assert.Equal(ReadTenRegisters, ParseTcpAdu(9, adu, 5));
            // Six bytes are fewer than the seven-byte MBAP header.
            Assert.Throws<FormatException>(() => ParseTcpAdu(new byte[6]));
        }

        [Fact]
        public void ExceptionReplyRaisesReplyExceptionWithFunctionAndCause()
        {
            // 0x83 is function 3 with its high bit set, which is the Modbus exception form, and
            // 0x02 is the cause code.
            var e = Assert.Throws<ModbusReplyException>(
                () => CheckReadHoldingRegistersReply(ReadTenRegisters, new byte[] { 0x83, 0x02 }, 10));
            Assert.Equal(3, e.FunctionCode);
            Assert.Equal(2, e.ExceptionCause);
            Assert.Equal("ILLEGAL DATA ADDRESS", e.Cause);
            // 0x90 is the exception form of function 16; the request argument may be null here.
            Assert.Throws<ModbusReplyException>(() => CheckWriteMultipleRegistersReply(null, new byte[] { 0x90, 0x04 }));
            // With 1 passed, the 0x81 after the leading zero is taken as an exception reply.
            Assert.Throws<ModbusReplyException>(() => CheckModbusException(new byte[] { 0, 0x81, 1 }, 1));
        }

        [Fact]
        public void ReplyChecksCompareFunctionCodeAndLength()
        {
            // Sized for two registers; function 3 and byte count 4 (two registers of two bytes)
            // are set, and the data stays zero.
            byte[] reply = new byte[ReadHoldingRegistersReplyLength(2)];
            reply[0] = 3; reply[1] = 4;
            CheckReadHoldingRegistersReply(null, reply, 2);
            // Expecting three registers makes the length disagree.
            Assert.Throws<ModbusTransactionException>(() => CheckReadHoldingRegistersReply(null, reply, 3));
            // With false, the length mismatch is tolerated, but a wrong function code is still
            // rejected below.
            CheckReadHoldingRegistersReply(null, reply, 3, false);
            reply[0] = 4;
            Assert.Throws<ModbusTransactionException>(() => CheckReadHoldingRegistersReply(null, reply, 2, false));

            // The function 16 echo is code, address and quantity in five bytes; four bytes are
            // rejected.
            CheckWriteMultipleRegistersReply(null, new byte[] { 16, 0, 0, 0, 2 });
            Assert.Throws<ModbusTransactionException>(() => CheckWriteMultipleRegistersReply(null, new byte[] { 16, 0, 0, 0 }));
            CheckForceMultipleCoilsReply(null, new byte[] { 15, 0, 0, 0, 10 });
            // Function 16 arriving where coil forcing (15) was sent.
            Assert.Throws<ModbusTransactionException>(() => CheckForceMultipleCoilsReply(null, new byte[] { 16, 0, 0, 0, 10 }));
            CheckReadWriteMultipleRegistersReply(null, new byte[] { 23, 2, 0, 1 });
            // The byte count says 4, but only two data bytes follow.
            Assert.Throws<ModbusTransactionException>(() => CheckReadWriteMultipleRegistersReply(null, new byte[] { 23, 4, 0, 1 }));
            // Function 2 arrives where read coil status (1) was expected.
            Assert.Throws<ModbusTransactionException>(() => CheckReadCoilStatusReply(null, new byte[] { 2, 1, 0 }, 8));
        }

        [Fact]
        public void RequestsAreBigEndianWithByteCounts()
        {
            // Address 0x100 becomes 0x01 0x00, then count 2 and byte count 4, then each short
            // big-endian, so -1 becomes 0xFF 0xFF.
            Assert.Equal(new byte[] { 0x10, 0x01, 0x00, 0x00, 0x02, 0x04, 0x12, 0x34, 0xFF, 0xFF },
                WriteMultipleRegistersRequest(0x100, 2, new short[] { 0x1234, -1 }, 0));
            // Ten coils need two bytes, taken from index 1 of the array, which skips its leading
            // 0.
            Assert.Equal(new byte[] { 0x0F, 0x00, 0x01, 0x00, 0x0A, 0x02, 0xAA, 0x03 },
                ForceMultipleCoilsRequest(1, 10, new byte[] { 0, 0xAA, 0x03 }, 1));
            Assert.Equal(new byte[] { 0x06, 0x00, 0x07, 0xAB, 0xCD }, WriteSingleRegisterRequest(7, 0xABCD));
            // 0x17 with read start 1 and count 2, write start 3 and count 1, byte count 2, then
            // the data.
            Assert.Equal(new byte[] { 0x17, 0, 1, 0, 2, 0, 3, 0, 1, 2, 9, 8 },
                ReadWriteMultipleRegistersRequest(1, 2, 3, 1, new byte[] { 9, 8 }, 0));
            // Ten coils round up to 2 data bytes; with the function code and the byte count that
            // makes 4.
            Assert.Equal(4, ReadCoilStatusReplyLength(10));
            // IEEE 754 single 1.0 in big-endian order.
            Assert.Equal(new byte[] { 0x3F, 0x80, 0, 0 }, FloatToBytes(1f));
            // The offset 1 skips the leading padding byte.
            Assert.Equal(-2.5f, BytesToFloat(Merge(new byte[1], FloatToBytes(-2.5f)), 1));
            Assert.Equal(-2, BytesToShort(ShortToBytes(-2), 0));
            Assert.Equal(0x01020304u, BytesToUInt(new byte[] { 1, 2, 3, 4 }, 0));
            // Bytes outside printable ASCII (0x07, 0xC8) come back as spaces.
            Assert.Equal("A B ", BytesToString(new byte[] { 0x41, 0x07, 0x42, 0xC8 }, 0, 4));
        }
    }
}
