/*
 * Builds and reads a request to store record bytes under a 16-bit data identifier, with the
 * identifier sent high byte first ahead of the data.
 */
using System;
using System.Text;
using DiveCANNetwork.DiveCAN;

namespace DiveCANNetwork.UDS
{
    public class WriteDataByIdentifierMessage
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.WriteDataByIdentifier;

        private int _dataIdentifier;
        private byte[] _dataRecords;

        public WriteDataByIdentifierMessage(int dataIdentifier, byte[] dataRecords) {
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
                // Records follow the three header bytes unchanged; identifier 0x9030 with records
                // {0x01} gives {0x2E, 0x90, 0x30, 0x01}.
                Array.Copy(_dataRecords, 0, data, 3, _dataRecords.Length);
                return data;
            }
        }

        public static WriteDataByIdentifierMessage Parse(byte[] dataGram) {
            // At least four bytes are required, so a write that carries no record byte gives null.
            if ((dataGram != null) && (dataGram[0] == SERVICE_MESSAGE_ID) && (dataGram.Length >= 4)) {
                // Rebuilds the identifier high byte first, so 0x90, 0x30 gives 0x9030, and all
                // bytes after the third become records.
                int dataIdentifier = dataGram[2] | dataGram[1] << 8;
                var dataRecords = new byte[dataGram.Length - 3];
                Array.Copy(dataGram, 3, dataRecords, 0, dataRecords.Length);
                return new WriteDataByIdentifierMessage(dataIdentifier, dataRecords);
            }
            return null;
        }
    }
}
