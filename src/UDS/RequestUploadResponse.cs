/*
 * Builds and reads the reply that tells a reader how large each block of an upload may be. The
 * length is written big-endian in as few bytes as it needs, with that count in the high nibble of
 * byte 1.
 */
using System;
using System.Text;
using DiveCANNetwork.DiveCAN;

namespace DiveCANNetwork.UDS
{
    public class RequestUploadResponse
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.RequestUploadResponse;

        private uint _maxBlockLength;

        public RequestUploadResponse(uint maxBlockLength) {
            _maxBlockLength = maxBlockLength;
        }

        public uint MaxBlockLength {
            get { return _maxBlockLength; }
        }

        public byte[] DataGram
        {
            get
            {
                int maxBlockByteLength = BitBuddy.ByteLength(_maxBlockLength);
                var dataGram = new byte[2 + maxBlockByteLength];
                dataGram[0] = SERVICE_MESSAGE_ID;
                // Only the high nibble is set: a length of 256 needs 9 bits, so 2 bytes, and the
                // datagram is {0x75, 0x20, 0x01, 0x00}.
                dataGram[1] |= (byte)(maxBlockByteLength << 4);

                var maxBlockBytes = BitConverter.GetBytes(MaxBlockLength);
                Array.Reverse(maxBlockBytes);
                // A length of 0 copies no bytes, which leaves the two-byte reply {0x75, 0x00}.
                Array.Copy(maxBlockBytes, maxBlockBytes.Length - maxBlockByteLength, dataGram, 2, maxBlockByteLength);
                return dataGram;
            }
        }

        public static RequestUploadResponse Parse(byte[] dataGram)
        {
            // Null input, a first byte other than 0x75, or fewer than three bytes give null.
            if ((dataGram != null) && (dataGram[0] == SERVICE_MESSAGE_ID) && (dataGram.Length >= 3))
            {
                // The high nibble of byte 1 says how many length bytes follow; 0 leaves the length
                // at 0.
                int maxBlockByteLength = (dataGram[1] >> 4);
                uint maxBlockLength = 0;
                if (maxBlockByteLength > 0)
                {
                    maxBlockLength = BitBuddy.ToUint(dataGram, 2, maxBlockByteLength);
                }
                return new RequestUploadResponse(maxBlockLength);
            }

            return null;
        }
    }
}
