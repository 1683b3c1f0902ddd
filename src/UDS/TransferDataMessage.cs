/*
 * Builds and reads one block of a data transfer: the service id, a one-byte block counter and then
 * the block's payload bytes.
 */
using System;

namespace DiveCANNetwork.UDS
{
    public class TransferDataMessage
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.TransferData;

        private int _blockCounter;
        private byte[] _data;

        public TransferDataMessage(int blockCounter, byte[] data) {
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
                // Null data counts as empty, so the datagram is then just the id and the counter.
                int length = _data == null ? 0 : _data.Length;
                var dataGram = new byte[2 + length];
                dataGram[0] = SERVICE_MESSAGE_ID;
                // The cast keeps the low 8 bits, so a counter of 256 is sent as 0.
                dataGram[1] = (byte)_blockCounter;
                if (length > 0) {
                    Array.Copy(_data, 0, dataGram, 2, _data.Length);
                }
                return dataGram;
            }
        }

        public static TransferDataMessage Parse(byte[] dataGram) {
            // The id byte is not checked; the counter is byte 1 and everything after it is
            // payload.
            var blockCounter = dataGram[1];
            var data = new byte[dataGram.Length - 2];
            Array.Copy(dataGram, 2, data, 0, data.Length);
            return new TransferDataMessage(blockCounter, data);
        }
    }
}
