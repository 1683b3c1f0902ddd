/*
 * Builds and reads the three-byte reply that confirms a write by echoing its 16-bit data
 * identifier.
 */
using System;
using System.Text;

namespace DiveCANNetwork.UDS
{
    public class WriteDataByIdentifierResponse
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.WriteDataByIdentifierResponse;

        private int _dataIdentifier;

        public WriteDataByIdentifierResponse(int dataIdentifier) {
            _dataIdentifier = dataIdentifier;
        }

        public int DataIdentifier {
            get { return _dataIdentifier; }
        }

        public byte[] DataGram {
            get {
                byte[] dataIdentifier = BitConverter.GetBytes(_dataIdentifier);
                // On a little-endian host this sends the identifier's high byte and then its low
                // byte, so 0x9030 goes out as 0x90, 0x30.
                return new byte[] { SERVICE_MESSAGE_ID, dataIdentifier[1], dataIdentifier[0] };
            }
        }

        public static WriteDataByIdentifierResponse Parse(byte[] dataGram) {
            if ((dataGram != null) && (dataGram[0] == SERVICE_MESSAGE_ID) && (dataGram.Length >= 3)) {
                // Bytes after the third are ignored, and the identifier is rebuilt high byte
                // first.
                return new WriteDataByIdentifierResponse(dataGram[2] | dataGram[1] << 8);
            }
            return null;
        }
    }
}
