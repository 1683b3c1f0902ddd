/*
 * Builds and reads a request to start reading data out of a device's memory, carrying a format
 * byte, a start address and a size. Both values are written big-endian in as few bytes as they
 * need, and one packed byte records those two lengths so Parse knows where each field ends.
 */
using System;
using System.Text;
using DiveCANNetwork.DiveCAN;

namespace DiveCANNetwork.UDS
{
    public class RequestUploadMessage
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.RequestUpload;

        private int _dataFormat;
        private uint _memoryAddress;
        private uint _memorySize;

        public RequestUploadMessage(int dataFormat, uint memoryAddress, uint memorySize)
        {
            _dataFormat = dataFormat;
            _memoryAddress = memoryAddress;
            _memorySize = memorySize;
        }

        public int DataFormat {
            get { return _dataFormat; }
        }

        public uint MemoryAddress {
            get { return _memoryAddress; }
        }

        public uint MemorySize {
            get { return _memorySize; }
        }

        public byte[] DataGram
        {
            get
            {
                // Each length is the smallest that holds the value, from 0 to 4 bytes.
                int memoryAddressByteLength = BitBuddy.ByteLength(_memoryAddress);
                int memorySizeByteLength = BitBuddy.ByteLength(_memorySize);
                var dataGram = new byte[3 + memoryAddressByteLength + memorySizeByteLength];
                dataGram[0] = SERVICE_MESSAGE_ID;
                dataGram[1] = (byte)_dataFormat;
                dataGram[2] = (byte)memoryAddressByteLength;
                // Low nibble is the address length and high nibble the size length: address 0x2000
                // and size 0x400 each need 2 bytes, so this byte is 0x22 and the datagram is
                // {0x35, format, 0x22, 0x20, 0x00, 0x04, 0x00}.
                dataGram[2] |= (byte)(memorySizeByteLength << 4);
                // A zero value has length 0, so it writes no bytes and its nibble is 0.
                if (_memoryAddress > 0) {
                    byte[] memoryAddressBytes = BitConverter.GetBytes(_memoryAddress);
                    // Reversing gives big-endian order on a little-endian host, and the copy takes
                    // only the trailing significant bytes.
                    Array.Reverse(memoryAddressBytes);
                    Array.Copy(memoryAddressBytes, memoryAddressBytes.Length - memoryAddressByteLength, dataGram, 3, memoryAddressByteLength);
                }
                if (_memorySize > 0) {
                    byte[] memorySizeBytes = BitConverter.GetBytes(_memorySize);
                    Array.Reverse(memorySizeBytes);
                    Array.Copy(memorySizeBytes, memorySizeBytes.Length - memorySizeByteLength, dataGram, 3 + memoryAddressByteLength, memorySizeByteLength);
                }
                return dataGram;
            }
        }

        public static RequestUploadMessage Parse(byte[] dataGram)
        {
            // Null input or fewer than three bytes cannot hold the format and the packed length
            // byte, so null is returned.
            if ((dataGram == null) || (dataGram.Length < 3))
                return null;
            byte dataFormat = dataGram[1];
            int memoryAddressByteLength = dataGram[2] & 0x000F;
            int memorySizeByteLength = (dataGram[2] & 0x00F0) >> 4;
            uint memoryAddress = 0;
            uint memorySize = 0;
            if (memoryAddressByteLength > 0) {
                memoryAddress = BitBuddy.ToUint(dataGram, 3, memoryAddressByteLength);
            }
            if (memorySizeByteLength > 0) {
                // The size field starts right after the address field, so its offset depends on
                // the address length read from the low nibble.
                memorySize = BitBuddy.ToUint(dataGram, 3 + memoryAddressByteLength, memorySizeByteLength);
            }
            return new RequestUploadMessage(dataFormat, memoryAddress, memorySize);
        }
    }
}
