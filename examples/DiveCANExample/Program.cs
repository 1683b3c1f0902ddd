/*
 * Command-line tool with two modes. "read" builds a UDS read-data-by-identifier request, wraps it
 * in a DiveCAN link message of type UDS with the given source and target, SLIP-encodes it and
 * prints the bytes in hex. "decode" takes hex bytes, SLIP-decodes the first complete frame, parses
 * the link header and passes the payload to ShowPayload, which picks a parser by its first service
 * byte. Exit code 0 means success, 1 means the input could not be parsed, and 2 means the
 * arguments matched neither mode.
 */
using System;
using System.Linq;
using DiveCANNetwork.DiveCAN;
using DiveCANNetwork.SLIP;
using DiveCANNetwork.UDS;

namespace DiveCANExample
{
    /// <summary>
    /// Builds a SLIP-framed read request, or decodes a received SLIP stream.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            // All three numbers are read as base 16 by Hex, so "80" is 0x80 and non-hex text makes
            // Convert.ToInt32 throw a FormatException.
            if (args.Length == 4 && args[0] == "read") {
                var request = new ReadDataByIdentifierMessage(Hex(args[3]));
                var link = new DiveCANLinkMessage(Hex(args[1]), Hex(args[2]), DiveCANLinkMessage.UDS, request.DataGram);
                Console.WriteLine(ToHex(SLIPUtil.Encode(link.DataGram)));
                return 0;
            }
            if (args.Length > 1 && args[0] == "decode") {
                // Each remaining argument is one byte. SLIPUtil.Decode gives null when no closing
                // END byte arrives, and anything after the first frame is dropped.
                byte[] frame = SLIPUtil.Decode(args.Skip(1).Select(a => (byte)Hex(a)).ToArray());
                if (frame == null) {
                    Console.WriteLine("No complete SLIP frame.");
                    return 1;
                }
                var link = DiveCANLinkMessage.Parse(frame);
                if (link == null) {
                    Console.WriteLine("Not a DiveCAN link frame: " + ToHex(frame));
                    return 1;
                }
                Console.WriteLine($"source {link.SourceAddress:X2} target {link.TargetAddress:X2} type {link.MessageType:X2}");
                return ShowPayload(link.Data);
            }
            Console.WriteLine("Usage: read SOURCE TARGET IDENTIFIER | decode BYTE...  (hex numbers)");
            return 2;
        }

        private static int ShowPayload(byte[] data)
        {
            // The length checks keep an empty payload from indexing data[0]. An empty payload
            // falls through to the plain hex dump.
            if (data.Length > 0 && data[0] == ServiceMessage.ReadDataByIdentifierResponse) {
                var response = ReadDataByIdentifierResponse.Parse(data);
                if (response == null) {
                    Console.WriteLine("Not a read data by identifier response: " + ToHex(data));
                    return 1;
                }
                Console.WriteLine($"read response identifier {response.DataIdentifier:X4} records {ToHex(response.DataRecords)}");
            } else if (data.Length > 0 && data[0] == ServiceMessage.NegativeResponse) {
                var negative = NegativeResponse.Parse(data);
                if (negative == null) {
                    Console.WriteLine("Not a negative response: " + ToHex(data));
                    return 1;
                }
                Console.WriteLine($"negative response service {negative.RequestServiceId:X2} code {negative.ResponseCode:X2}");
            } else {
                // An unrecognised service byte is not an error, so it still returns 0.
                Console.WriteLine("payload " + ToHex(data));
            }
            return 0;
        }

        private static int Hex(string text)
        {
            return Convert.ToInt32(text, 16);
        }

        private static string ToHex(byte[] bytes)
        {
            // Each byte becomes two uppercase hex digits separated by single spaces. An empty
            // array gives an empty string.
            return string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }
    }
}
