/*
 * Builds and reads the reply that tells a sender how large each block of a download may be. The
 * length is written big-endian in as few bytes as it needs, and that byte count goes in the high
 * nibble of byte 1.
 */
using System;
using System.Text;
using DiveCANNetwork.DiveCAN;

namespace DiveCANNetwork.UDS
{
    public class RequestDownloadResponse
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.RequestDownloadResponse;

        private uint _maxBlockLength;

        public RequestDownloadResponse(uint maxBlockLength) {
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
                // Only the high nibble is set, and the low nibble stays 0: a length of 4096 needs
                // 13 bits, so 2 bytes, and the datagram is {0x74, 0x20, 0x10, 0x00}.
                dataGram[1] |= (byte)(maxBlockByteLength << 4);

                var maxBlockBytes = BitConverter.GetBytes(MaxBlockLength);
                Array.Reverse(maxBlockBytes);
                // A length of 0 has 0 bytes, so nothing is copied and the reply is just {0x74,
                // 0x00}.
                Array.Copy(maxBlockBytes, maxBlockBytes.Length - maxBlockByteLength, dataGram, 2, maxBlockByteLength);
                return dataGram;
            }
        }

        public static RequestDownloadResponse Parse(byte[] dataGram) {
            // The high nibble gives how many length bytes follow byte 1; when it is 0 the length
            // stays 0.
            int maxBlockByteLength = (dataGram[1] >> 4);
            uint maxBlockLength = 0;
            if (maxBlockByteLength > 0) {
                maxBlockLength = BitBuddy.ToUint(dataGram, 2, maxBlockByteLength);
            }
            return new RequestDownloadResponse(maxBlockLength);
        }
    }
}
