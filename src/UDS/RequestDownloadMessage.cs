/*
 * Builds and reads a request to start sending data into a device's memory, carrying a format byte,
 * a start address and a size. Address and size are each written big-endian in as few bytes as they
 * need, and one packed byte records both of those lengths so Parse can read them back.
 */
using System;
using System.Text;
using DiveCANNetwork.DiveCAN;

namespace DiveCANNetwork.UDS
{
    public class RequestDownloadMessage
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.RequestDownload;

        private int _dataFormat;
        private uint _memoryAddress;
        private uint _memorySize;

        public RequestDownloadMessage(int dataFormat, uint memoryAddress, uint memorySize)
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
                // Low nibble holds the address length and high nibble the size length: address
                // 0x08004000 needs 4 bytes and size 0x1F400 needs 3, so this byte is 0x34 and the
                // datagram is 10 bytes.
                dataGram[2] |= (byte)(memorySizeByteLength << 4);
                // A zero value has length 0, so no bytes are written and its nibble stays 0.
                if (_memoryAddress > 0) {
                    byte[] memoryAddressBytes = BitConverter.GetBytes(_memoryAddress);
                    // Reversing gives big-endian order on a little-endian host; copying the last N
                    // bytes keeps only the significant ones, so 0x1F400 goes out as 0x01, 0xF4,
                    // 0x00.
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

        /// <summary>
        /// Reads the two nibbles from byte 2 and then each field in turn, the size starting right
        /// after the address; a nibble of 0 leaves that value at 0.
        /// </summary>
        public static RequestDownloadMessage Parse(byte[] dataGram) {
            byte dataFormat = dataGram[1];
            int memoryAddressByteLength = dataGram[2] & 0x000F;
            int memorySizeByteLength = (dataGram[2] & 0x00F0) >> 4;
            uint memoryAddress = 0;
            uint memorySize = 0;
            if (memoryAddressByteLength > 0) {
                memoryAddress = BitBuddy.ToUint(dataGram, 3, memoryAddressByteLength);
            }
            if (memorySizeByteLength > 0) {
                memorySize = BitBuddy.ToUint(dataGram, 3 + memoryAddressByteLength, memorySizeByteLength);
            }
            return new RequestDownloadMessage(dataFormat, memoryAddress, memorySize);
        }
    }
}
