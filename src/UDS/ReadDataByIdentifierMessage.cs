/*
 * Builds and reads the three-byte request that asks a device for the value behind a 16-bit data
 * identifier.
 */
using System;
using System.Text;
using DiveCANNetwork.DiveCAN;

namespace DiveCANNetwork.UDS
{
    public class ReadDataByIdentifierMessage
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.ReadDataByIdentifier;

        private int _dataIdentifier;

        public ReadDataByIdentifierMessage(int dataIdentifier)
        {
            _dataIdentifier = dataIdentifier;
        }

        public int DataIdentifier {
            get { return _dataIdentifier; }
        }

        public byte[] DataGram {
            get {
                // GetBytes returns host order, so on a little-endian host [1] is the high byte and
                // [0] the low one: 0x8010 goes out as 0x80, 0x10.
                byte[] dataIdentifier = BitConverter.GetBytes(_dataIdentifier);
                return new byte[] { SERVICE_MESSAGE_ID, dataIdentifier[1], dataIdentifier[0] };
            }
        }

        public static ReadDataByIdentifierMessage Parse(byte[] dataGram) {
            if ((dataGram != null) && (dataGram[0] == SERVICE_MESSAGE_ID) && (dataGram.Length >= 3)) {
                // Rebuilds the identifier high byte first, so 0x80, 0x10 gives 0x8010.
                return new ReadDataByIdentifierMessage(dataGram[2] | dataGram[1] << 8);
            }
            return null;
        }
    }
}
