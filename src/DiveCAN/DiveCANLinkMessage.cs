using System;

namespace DiveCANNetwork.DiveCAN
{
    /// <summary>
    /// One link-layer frame. The constructor stores the data array reference as given.
    /// </summary>
    public class DiveCANLinkMessage
    {
        public const int UDS = 0x00;

        //////////////////////////////////////////////////////////////////
        // Instance & Source Addresses
        //////////////////////////////////////////////////////////////////
        private int _sourceAddress;
        private int _targetAddress;
        private int _messageType;
        private byte[] _data;

        public DiveCANLinkMessage(int sourceAddress, int targetAddress, int messageType, byte[] data)
        {
            _sourceAddress = sourceAddress;
            _targetAddress = targetAddress;
            _messageType = messageType;
            _data = data;
        }

        public int SourceAddress {
            get { return _sourceAddress; }
        }

        public int TargetAddress {
            get { return _targetAddress; }
        }

        public int MessageType {
            get { return _messageType; }
        }

        public byte[] Data {
            get { return _data; }
        }

        /// <summary>
        /// data gram = source address + target address + data length + message type + data.
        /// Each field has one byte.  Data has a variable size
        /// </summary>
        public byte[] DataGram
        {
            get
            {
                // Four one-byte header fields come before the payload.
                var dataGram = new byte[4 + _data.Length];
                dataGram[0] = (byte)_sourceAddress;
                dataGram[1] = (byte)_targetAddress;
                // The length byte counts the message type byte plus the data, so 3 data bytes give
                // 4. The data must be at most 254 bytes for this to fit in a byte.
                dataGram[2] = (byte)(_data.Length + 1);
                dataGram[3] = (byte)_messageType;
                Array.Copy(_data, 0, dataGram, 4, _data.Length);
                return dataGram;
            }
        }

        /// <summary>
        /// data gram = source address + target address + data length + message type + data.
        /// Each field has one byte.  Data has a variable size
        /// </summary>
        public static DiveCANLinkMessage Parse(byte[] dataGram)
        {
            if ((dataGram == null) || (dataGram.Length < 4))
                return null;
            int sourceAddress = dataGram[0];
            int targetAddress = dataGram[1];
            int dataLength = dataGram[2];
            int messageType = dataGram[3];
            // A length of 0 is rejected because it must at least cover the type byte. The length
            // may not exceed the bytes after the first three. Bytes past the declared length are
            // ignored, so an 8-byte buffer with length 3 yields 2 data bytes.
            if ((dataLength < 1) || (dataLength > (dataGram.Length - 3)))
                return null;
            var data = new byte[dataLength - 1];
            Array.Copy(dataGram, 4, data, 0, data.Length);
            return new DiveCANLinkMessage(sourceAddress, targetAddress, messageType, data);
        }
    }
}
