/*
 * Builds and reads the reply that confirms the end of a transfer: the reply id and then any
 * parameter bytes. It derives from EventArgs, so it can be passed as event data.
 */
using System;

namespace DiveCANNetwork.UDS
{
    public class RequestTransferExitResponse : EventArgs
    {
        private const int SERVICE_ID = ServiceMessage.RequestTransferExitResponse;

        private byte[] _paramRecords;

        public RequestTransferExitResponse(byte[] paramRecords) {
            _paramRecords = paramRecords;
        }

        public byte[] ParamRecords {
            get { return _paramRecords; }
        }

        public byte[] DataGram {
            get {
                // Null parameters count as none, so the datagram is then just the single id byte.
                int length = 1 + (_paramRecords != null ? _paramRecords.Length : 0);
                var data = new byte[length];
                data[0] = SERVICE_ID;
                if (_paramRecords != null) {
                    Array.Copy(_paramRecords, 0, data, 1, _paramRecords.Length);
                }
                return data;
            }
        }

        public static RequestTransferExitResponse Parse(byte[] dataGram) {
            // Only a first byte equal to 0x77 is accepted; anything else gives null, and the bytes
            // after the id become the parameters.
            if (dataGram[0] == SERVICE_ID) {
                var paramRecords = new byte[dataGram.Length - 1];
                Array.Copy(dataGram, 1, paramRecords, 0, paramRecords.Length);
                return new RequestTransferExitResponse(paramRecords);
            }
            return null;
        }
    }
}
