/*
 * Builds and reads the request that ends a data transfer, holding the service id and an optional
 * trail of parameter bytes. It derives from EventArgs, so it can be passed as event data.
 */
using System;

namespace DiveCANNetwork.UDS
{
    public class RequestTransferExitMessage : EventArgs
    {
        private const int SERVICE_ID = ServiceMessage.RequestTransferExit;

        private byte[] _paramRecords;

        public RequestTransferExitMessage(byte[] paramRecords) {
            _paramRecords = paramRecords;
        }

        public byte[] ParamRecords {
            get { return _paramRecords; }
        }

        public byte[] DataGram
        {
            get
            {
                // Null parameters count as none, giving a one-byte datagram of only the id.
                int length = 1 + (_paramRecords != null ? _paramRecords.Length : 0);
                var data = new byte[length];
                data[0] = SERVICE_ID;
                if (_paramRecords != null) {
                    Array.Copy(_paramRecords, 0, data, 1, _paramRecords.Length);
                }
                return data;
            }
        }

        public static RequestTransferExitMessage Parse(byte[] dataGram) {
            // The first byte is not checked; every byte after it becomes a parameter, and a
            // one-byte input gives an empty array.
            byte[] paramRecords = new byte[dataGram.Length - 1];
            Array.Copy(dataGram, 1, paramRecords, 0, paramRecords.Length);
            return new RequestTransferExitMessage(paramRecords);
        }
    }
}
