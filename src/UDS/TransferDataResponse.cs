/*
 * Builds and reads the reply to one transfer block: the reply id, the block counter and any
 * payload bytes that follow.
 */
using System;

namespace DiveCANNetwork.UDS
{
    public class TransferDataResponse
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.TransferDataResponse;

        private int _blockCounter;

        private byte[] _data;

        public TransferDataResponse(int blockCounter, byte[] data) {
            _blockCounter = blockCounter;
            _data = data;
        }

        public int BlockCounter {
            get { return _blockCounter; }
        }

        public byte[] Data {
            get { return _data; }
        }

        public byte[] DataGram {
            get {
                // Null data counts as none, so the datagram is then the two header bytes only.
                int length = 2 + (_data != null ? _data.Length : 0);
                var dataGram = new byte[length];
                dataGram[0] = SERVICE_MESSAGE_ID;
                // Only the low 8 bits of the counter are sent, so 257 goes out as 1.
                dataGram[1] = (byte)_blockCounter;
                if (_data != null) {
                    Array.Copy(_data, 0, dataGram, 2, _data.Length);
                }
                return dataGram;
            }
        }

        public static TransferDataResponse Parse(byte[] dataGram) {
            // The id byte is not checked; byte 1 is the counter and the rest becomes data, which
            // is empty for a two-byte input.
            byte blockCounter = dataGram[1];
            var data = new byte[dataGram.Length - 2];
            Array.Copy(dataGram, 2, data, 0, data.Length);
            return new TransferDataResponse(blockCounter, data);
        }
    }
}
