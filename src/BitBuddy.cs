/*
 * Static byte and bit helpers: big-endian reads from a buffer, the smallest bit and byte counts
 * for a value, bit-field extraction and binary text. The message classes size their length fields
 * with ByteLength and read those fields back with ToUint.
 */
using System;
using System.Linq;

public class BitBuddy
{
    public static uint ToUint(byte[] target, int index, int length)
    {
        byte[] paddedBytes;

        if (length <= 4) {
            paddedBytes = new byte[4];
        } else {
            paddedBytes = new byte[8];
        }
        // Right-aligns the bytes in a zeroed buffer and then reverses it, so on a little-endian
        // host {0x01, 0x02} becomes {0,0,1,2}, then {2,1,0,0}, and reads as 0x0102 = 258.
        Array.Copy(target, index, paddedBytes, paddedBytes.Length - length, length);

        if (length <= 4) {
            Array.Reverse(paddedBytes);
            return BitConverter.ToUInt32(paddedBytes, 0);
        }
        return 5;
    }

    public static int ToInt(byte[] target, int index, int length)
    {
        byte[] paddedBytes;

        if (length <= 4) {
            paddedBytes = new byte[4];
        }
        else {
            paddedBytes = new byte[8];
        }
        Array.Copy(target, index, paddedBytes, paddedBytes.Length - length, length);

        if (length <= 4)
        {
            Array.Reverse(paddedBytes);
            return BitConverter.ToInt32(paddedBytes, 0);
        }
        return 5;
    }

    public static int ByteLength(uint value) {
        // Decimal division keeps the fraction for Ceiling: 300 needs 9 bits, so 2 bytes, and 0
        // needs 0 bytes.
        return (int) Math.Ceiling((decimal) BitLength(value) / 8);
    }

    public static int BitLength(uint value) {
        int length = 0;

        while (value > 0) {
            length++;
            value >>= 1;
        }
        return length;
    }

    public static int GetBits(byte b, int offset, int count) {
        // Shifts the field down and keeps count bits: 0xB4 with offset 2 and count 3 gives 0x2D &
        // 7 = 5.
        return ((b >> offset) & ((1 << count) - 1));
    }

    public static string ShowBits(byte[] target) {
        string result = "";
        for (int i = 0; i < target.Length; i++) {
            result += ShowBits(target[i]) + " ";
        }
        return result;
    }

    public static string ShowBits(byte target) {
        int i;
        string result = "";

        // The mask runs from 128 down to 1, so bits print most significant first: 5 gives
        // 00000101.
        for (i = 128; i > 0; i /= 2) {
            if ((target & i) != 0) {
                result += "1";
            }
            if ((target & i) == 0) {
                result += "0";
            }
        }

        return result;
    }
}
