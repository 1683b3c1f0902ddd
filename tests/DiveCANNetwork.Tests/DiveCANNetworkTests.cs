/*
 * xUnit tests that fix the exact byte layouts of SLIP framing, the DiveCAN link header, the UDS
 * message builders and parsers, and the BitBuddy helpers. Most UDS tests build a message, compare
 * its DataGram byte for byte, then parse it back and check the fields, so each test is a
 * round-trip specification of that wire format. Parse methods are expected to return null, not
 * throw, when the service byte or length is wrong.
 */
using DiveCANNetwork.DiveCAN;
using DiveCANNetwork.SLIP;
using DiveCANNetwork.UDS;
using Xunit;

namespace DiveCANNetwork.Tests
{
    /// <summary>
    /// SLIP uses 0xC0 as the END byte and 0xDB as the ESC byte.
    /// </summary>
    public class SLIPTests
    {
        [Fact]
        public void EncodeEscapesEndAndEscAndDecodeRestoresThem()
        {
            byte[] data = { 0x01, 0xC0, 0xDB };
            byte[] frame = SLIPUtil.Encode(data);
            // 0xC0 becomes DB DC and 0xDB becomes DB DD. One END is appended, with none in front.
            Assert.Equal(new byte[] { 0x01, 0xDB, 0xDC, 0xDB, 0xDD, 0xC0 }, frame);
            Assert.Equal(data, SLIPUtil.Decode(frame));
        }

        [Fact]
        public void DecodeSkipsEmptyFramesKeepsTheFirstAndNeedsAClosingEnd()
        {
            // Empty frames between consecutive END bytes are skipped.
            Assert.Equal(new byte[] { 0x05 }, SLIPUtil.Decode(new byte[] { 0xC0, 0xC0, 0x05, 0xC0 }));
            // Only the first frame is returned; the bytes after its END are discarded.
            Assert.Equal(new byte[] { 0x01 }, SLIPUtil.Decode(new byte[] { 0x01, 0xC0, 0x02, 0xC0 }));
            // Data without a closing END, a dangling ESC, and empty input all give null.
            Assert.Null(SLIPUtil.Decode(new byte[] { 0x01, 0x02 }));
            Assert.Null(SLIPUtil.Decode(new byte[] { 0x01, 0xDB }));
            Assert.Null(SLIPUtil.Decode(new byte[0]));
        }
    }

    public class DiveCANLinkMessageTests
    {
        [Fact]
        public void DataGramAndParseCarryAddressesTypeAndData()
        {
            var message = new DiveCANLinkMessage(0x01, 0x80, DiveCANLinkMessage.UDS, new byte[] { 0x22, 0x80, 0x10 });
            // The fourth byte is 0x00 and the third is the length, 4 here for three data bytes.
            // The length counts the data plus one.
            Assert.Equal(new byte[] { 0x01, 0x80, 0x04, 0x00, 0x22, 0x80, 0x10 }, message.DataGram);

            var parsed = DiveCANLinkMessage.Parse(message.DataGram);
            Assert.Equal(0x01, parsed.SourceAddress);
            Assert.Equal(0x80, parsed.TargetAddress);
            Assert.Equal(DiveCANLinkMessage.UDS, parsed.MessageType);
            Assert.Equal(new byte[] { 0x22, 0x80, 0x10 }, parsed.Data);
        }

        [Fact]
        public void ParseChecksTheLengthByte()
        {
            // The cases are a length of 0, a length of 3 with only one data byte (two are needed),
            // and a buffer with no room for the fourth header byte.
            Assert.Null(DiveCANLinkMessage.Parse(new byte[] { 0x01, 0x80, 0x00, 0x00 }));
            Assert.Null(DiveCANLinkMessage.Parse(new byte[] { 0x01, 0x80, 0x03, 0x00, 0x22 }));
            Assert.Null(DiveCANLinkMessage.Parse(new byte[] { 0x01, 0x80, 0x01 }));
            // With a length of 3 only two data bytes are taken, and the extra trailing bytes are
            // ignored.
            var parsed = DiveCANLinkMessage.Parse(new byte[] { 0x01, 0x80, 0x03, 0x00, 0x0A, 0x0B, 0x0C, 0x0D });
            Assert.Equal(new byte[] { 0x0A, 0x0B }, parsed.Data);
        }
    }

    public class UDSTests
    {
        [Fact]
        public void ReadDataByIdentifierRequestAndResponse()
        {
            var request = new ReadDataByIdentifierMessage(DiveCANDataIdentifier.SoftwareVersion);
            // Service byte 0x22, then the identifier big-endian: SoftwareVersion is 0x8011.
            Assert.Equal(new byte[] { 0x22, 0x80, 0x11 }, request.DataGram);
            Assert.Equal(0x8011, ReadDataByIdentifierMessage.Parse(request.DataGram).DataIdentifier);

            var response = new ReadDataByIdentifierResponse(DiveCANDataIdentifier.SerialNumber, new byte[] { 0x31, 0x32, 0x33 });
            // The positive response service byte is the request's 0x22 plus 0x40. The records
            // follow the identifier unchanged.
            Assert.Equal(new byte[] { 0x62, 0x80, 0x10, 0x31, 0x32, 0x33 }, response.DataGram);
            var parsed = ReadDataByIdentifierResponse.Parse(response.DataGram);
            Assert.Equal(0x8010, parsed.DataIdentifier);
            Assert.Equal(new byte[] { 0x31, 0x32, 0x33 }, parsed.DataRecords);
        }

        [Fact]
        public void WriteDataByIdentifierRequestAndResponse()
        {
            var request = new WriteDataByIdentifierMessage(DiveCANDataIdentifier.ReadWriteTime, new byte[] { 0x01, 0x02 });
            Assert.Equal(new byte[] { 0x2E, 0x90, 0x30, 0x01, 0x02 }, request.DataGram);
            var parsed = WriteDataByIdentifierMessage.Parse(request.DataGram);
            Assert.Equal(0x9030, parsed.DataIdentifier);
            Assert.Equal(new byte[] { 0x01, 0x02 }, parsed.DataRecords);

            var response = new WriteDataByIdentifierResponse(0x9030);
            // A write response echoes only the identifier, with no records.
            Assert.Equal(new byte[] { 0x6E, 0x90, 0x30 }, response.DataGram);
            Assert.Equal(0x9030, WriteDataByIdentifierResponse.Parse(response.DataGram).DataIdentifier);
        }

        [Fact]
        public void RequestDownloadWithZeroAddressAndResponse()
        {
            var request = new RequestDownloadMessage(0x00, 0, 0x1F400);
            // After service 0x34 and data format 00, the format byte 0x30 gives three size bytes
            // (high nibble) and zero address bytes (low nibble). So address 0 takes no bytes and
            // size 0x1F400 takes the three bytes 01 F4 00.
            Assert.Equal(new byte[] { 0x34, 0x00, 0x30, 0x01, 0xF4, 0x00 }, request.DataGram);
            var parsed = RequestDownloadMessage.Parse(request.DataGram);
            Assert.Equal(0u, parsed.MemoryAddress);
            Assert.Equal(0x1F400u, parsed.MemorySize);

            var response = new RequestDownloadResponse(4096);
            // 0x20 says the block length takes two bytes, and 4096 is 10 00 big-endian.
            Assert.Equal(new byte[] { 0x74, 0x20, 0x10, 0x00 }, response.DataGram);
            Assert.Equal(4096u, RequestDownloadResponse.Parse(response.DataGram).MaxBlockLength);
        }

        [Fact]
        public void RequestUploadRequestAndResponse()
        {
            var request = new RequestUploadMessage(0x00, 0x20000, 0x400);
            // Format 0x23 gives two size bytes and three address bytes. Address 0x20000 is 02 00
            // 00 and size 0x400 is 04 00.
            Assert.Equal(new byte[] { 0x35, 0x00, 0x23, 0x02, 0x00, 0x00, 0x04, 0x00 }, request.DataGram);
            var parsed = RequestUploadMessage.Parse(request.DataGram);
            Assert.Equal(0x20000u, parsed.MemoryAddress);
            Assert.Equal(0x400u, parsed.MemorySize);

            var response = new RequestUploadResponse(256);
            Assert.Equal(new byte[] { 0x75, 0x20, 0x01, 0x00 }, response.DataGram);
            Assert.Equal(256u, RequestUploadResponse.Parse(response.DataGram).MaxBlockLength);
        }

        [Fact]
        public void TransferDataCutsTheBlockCounterTo8Bits()
        {
            // Counter 0x101 keeps only its low byte, 0x01.
            var request = new TransferDataMessage(0x101, new byte[] { 0xAA, 0xBB });
            Assert.Equal(new byte[] { 0x36, 0x01, 0xAA, 0xBB }, request.DataGram);
            var parsed = TransferDataMessage.Parse(request.DataGram);
            Assert.Equal(1, parsed.BlockCounter);
            Assert.Equal(new byte[] { 0xAA, 0xBB }, parsed.Data);

            // Counter 256 wraps to 0x00, and null data is written as no bytes and parsed back as
            // an empty array.
            var response = new TransferDataResponse(256, null);
            Assert.Equal(new byte[] { 0x76, 0x00 }, response.DataGram);
            var parsedResponse = TransferDataResponse.Parse(response.DataGram);
            Assert.Equal(0, parsedResponse.BlockCounter);
            Assert.Empty(parsedResponse.Data);
        }

        [Fact]
        public void RequestTransferExitRequestAndResponse()
        {
            var request = new RequestTransferExitMessage(new byte[] { 0x01 });
            Assert.Equal(new byte[] { 0x37, 0x01 }, request.DataGram);
            // Only the service byte is present, so ParamRecords is empty and not null.
            Assert.Empty(RequestTransferExitMessage.Parse(new byte[] { 0x37 }).ParamRecords);

            var response = new RequestTransferExitResponse(new byte[] { FileTransferResultCode.CRC_ERROR });
            // CRC_ERROR is the single parameter byte 0x01.
            Assert.Equal(new byte[] { 0x77, 0x01 }, response.DataGram);
            Assert.Equal(new byte[] { 0x01 }, RequestTransferExitResponse.Parse(response.DataGram).ParamRecords);
        }

        [Fact]
        public void NegativeResponseIsExactlyThreeBytes()
        {
            var response = new NegativeResponse(ServiceMessage.RequestDownload, NegativeResponseCode.UploadDownloadNotAccepted);
            Assert.Equal(new byte[] { 0x7F, 0x34, 0x70 }, response.DataGram);
            var parsed = NegativeResponse.Parse(response.DataGram);
            Assert.Equal(0x34, parsed.RequestServiceId);
            Assert.Equal(0x70, parsed.ResponseCode);

            // A negative response must be exactly 7F, service and code, so two bytes and four
            // bytes are both rejected.
            Assert.Null(NegativeResponse.Parse(new byte[] { 0x7F, 0x34 }));
            Assert.Null(NegativeResponse.Parse(new byte[] { 0x7F, 0x34, 0x70, 0x00 }));
        }

        [Fact]
        public void ParseGivesNullOnAWrongServiceByteOrLength()
        {
            // The lines mostly come in pairs: one with the wrong service byte (often the matching
            // request or response) and one a byte too short.
            Assert.Null(ReadDataByIdentifierMessage.Parse(new byte[] { 0x62, 0x80, 0x10 }));
            Assert.Null(ReadDataByIdentifierMessage.Parse(new byte[] { 0x22, 0x80 }));
            Assert.Null(ReadDataByIdentifierResponse.Parse(new byte[] { 0x22, 0x80, 0x10, 0x31 }));
            Assert.Null(ReadDataByIdentifierResponse.Parse(new byte[] { 0x62, 0x80, 0x10 }));
            Assert.Null(WriteDataByIdentifierMessage.Parse(new byte[] { 0x6E, 0x90, 0x30, 0x01 }));
            Assert.Null(WriteDataByIdentifierMessage.Parse(new byte[] { 0x2E, 0x90, 0x30 }));
            Assert.Null(WriteDataByIdentifierResponse.Parse(new byte[] { 0x2E, 0x90, 0x30 }));
            Assert.Null(WriteDataByIdentifierResponse.Parse(new byte[] { 0x6E, 0x90 }));
            Assert.Null(RequestUploadMessage.Parse(new byte[] { 0x35, 0x00 }));
            // The upload response parser rejects 0x74, the download response byte, even with
            // otherwise plausible content.
            Assert.Null(RequestUploadResponse.Parse(new byte[] { 0x74, 0x10, 0x01 }));
            Assert.Null(RequestUploadResponse.Parse(new byte[] { 0x75, 0x00 }));
            Assert.Null(RequestTransferExitResponse.Parse(new byte[] { 0x37, 0x01 }));
            Assert.Null(NegativeResponse.Parse(new byte[] { 0x62, 0x34, 0x70 }));
        }
    }

    public class BitBuddyTests
    {
        [Fact]
        public void ConvertsAndShowsBitsAndBytes()
        {
            // Bytes are read big-endian: 01 02 is 258.
            Assert.Equal(258u, BitBuddy.ToUint(new byte[] { 0x01, 0x02 }, 0, 2));
            // Four 0xFF bytes read as signed give -1, but one 0xFF byte gives 255, so shorter
            // widths are not sign-extended.
            Assert.Equal(-1, BitBuddy.ToInt(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, 0, 4));
            Assert.Equal(255, BitBuddy.ToInt(new byte[] { 0xFF }, 0, 1));
            // ByteLength is the fewest bytes that hold the value. 0 needs none, which is why a
            // zero address takes no bytes above.
            Assert.Equal(0, BitBuddy.ByteLength(0));
            Assert.Equal(2, BitBuddy.ByteLength(256));
            Assert.Equal(9, BitBuddy.BitLength(256));
            // 0xB4 is 1011 0100. Four bits starting at bit 4, counted from the least significant
            // end, are 1011, which is 0xB.
            Assert.Equal(0xB, BitBuddy.GetBits(0xB4, 4, 4));
            Assert.Equal("00000101", BitBuddy.ShowBits((byte)5));
            // Bits are shown most significant first, and the array form puts a space after every
            // byte, including the last.
            Assert.Equal("00000101 11111111 ", BitBuddy.ShowBits(new byte[] { 0x05, 0xFF }));
        }
    }
}
