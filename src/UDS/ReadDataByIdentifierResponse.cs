/*
 * Builds and reads the reply to a read-by-identifier request: the reply id, the 16-bit identifier
 * echoed high byte first, and then the returned record bytes.
 */
using System;
using System.Text;
using DiveCANNetwork.DiveCAN;

namespace DiveCANNetwork.UDS
{
    public class ReadDataByIdentifierResponse
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.ReadDataByIdentifierResponse;

        private int _dataIdentifier;
        private byte[] _dataRecords;

        public ReadDataByIdentifierResponse(int dataIdentifier, byte[] dataRecords) {
            _dataIdentifier = dataIdentifier;
            _dataRecords = dataRecords;
        }

        public int DataIdentifier {
            get { return _dataIdentifier; }
        }

        public byte[] DataRecords {
            get { return _dataRecords; }
        }

        public byte[] DataGram {
            get {
                // On a little-endian host [1] and [0] are the identifier's high and low bytes, so
                // only its low 16 bits are sent.
                byte[] dataIdentifier = BitConverter.GetBytes(_dataIdentifier);
                byte[] data = new byte[3 + _dataRecords.Length];
                data[0] = SERVICE_MESSAGE_ID;
                data[1] = dataIdentifier[1];
                data[2] = dataIdentifier[0];
                // Records follow the three header bytes unchanged, so a 5-byte record makes an
                // 8-byte datagram.
                Array.Copy(_dataRecords, 0, data, 3, _dataRecords.Length);
                return data;
            }
        }

        public static ReadDataByIdentifierResponse Parse(byte[] dataGram) {
            // At least four bytes are required, so a reply with no record byte is turned away and
            // null is returned.
            if ((dataGram != null) && (dataGram[0] == SERVICE_MESSAGE_ID) && (dataGram.Length >= 4)) {
                int dataIdentifier = dataGram[2] | dataGram[1] << 8;
                // Every byte after the header becomes record data: {0x62, 0x80, 0x11, 0x01, 0x02}
                // gives identifier 0x8011 and records {0x01, 0x02}.
                var dataRecords = new byte[dataGram.Length - 3];
                Array.Copy(dataGram, 3, dataRecords, 0, dataRecords.Length);
                return new ReadDataByIdentifierResponse(dataIdentifier, dataRecords);
            }
            return null;
        }
    }
}
