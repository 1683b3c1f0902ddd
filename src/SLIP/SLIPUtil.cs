using System;

namespace DiveCANNetwork.SLIP
{
    /// <summary>
    /// This is SLIP framing (RFC 1055). Data bytes equal to END or ESC are replaced by two-byte
    /// escapes, so a raw END only ever marks a frame boundary.
    /// </summary>
    public class SLIPUtil
    {

        //////////////////////////////////////////////////////////////////
        // SLIP special character codes
        //////////////////////////////////////////////////////////////////
        private const int END = 0xC0;
        // indicates end of packet
        private const int ESC = 0xDB;
        // indicates byte stuffing
        private const int ESC_END = 0xDC;
        // ESC ESC_END means END data byte
        private const int ESC_ESC = 0xDD;
        // ESC ESC_ESC means ESC data byte
        /// <summary>
        /// SLIP encoding
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Encode(byte[] data)
        {
            // In the worst case every byte is escaped and one END follows, so 3 input bytes
            // reserve 7. The array is trimmed to the used length afterwards.
            var dataOut = new byte[data.Length * 2 + 1];
            var sendCharNdx = 0;
            for (var i = 0; i < data.Length; i++)
            {
                switch (data[i])
                {
                    case END:
                        dataOut[sendCharNdx++] = ESC;
                        dataOut[sendCharNdx++] = ESC_END;
                        break;
                    case ESC:
                        dataOut[sendCharNdx++] = ESC;
                        dataOut[sendCharNdx++] = ESC_ESC;
                        break;
                    default:
                        dataOut[sendCharNdx++] = data[i];
                        break;
                }
            }
            // Only a trailing END is written; no leading END is added.
            dataOut[sendCharNdx++] = END;
            Array.Resize(ref dataOut, sendCharNdx);
            return dataOut;
        }
        /// <summary>
        /// SLIP decoding
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Decode(byte[] data)
        {
            // Returns only the first non-empty frame, and bytes after its END are ignored. Returns
            // null for null or empty input.
            if (data == null || data.Length < 1)
                return null;
            var dataInIdx = 0;
            // Unescaping never makes data longer, so the input length is a large enough buffer.
            var dataIn = new byte[data.Length];
            for (var i = 0; i < data.Length; i++)
            {
                var c = data[i];
                switch (c)
                {
                    // An END with nothing collected yet, such as a leading END or back-to-back
                    // ENDs, is skipped instead of producing an empty frame.
                    case END:
                        // if 0 length frame e.g. 0xC00, ignore
                        if (dataInIdx > 0)
                        {
                            Array.Resize(ref dataIn, dataInIdx);
                            return dataIn;
                        }
                        break;
                    case ESC:
                        // check the next char to see if it's an
                        // ESC_END, or ESC_ESC mark
                        i += 1; // skip ESC
                        // an ESC as the last byte is a frame cut short
                        if (i >= data.Length)
                            return null;
                        switch (data[i])
                        { // check next char
                            case ESC_END:
                                // ESC ESC_END means END data byte
                                dataIn[dataInIdx++] = END;
                                break;
                            case ESC_ESC:
                                // ESC ESC_ESC means ESC data byte
                                dataIn[dataInIdx++] = ESC;
                                break;
                            default:
                                // copy char after ESC into the receive buffer
                                dataIn[dataInIdx++] = data[i];
                                break;
                        }
                        break;
                    default:
                        // copy char into the receive buffer
                        dataIn[dataInIdx++] = data[i];
                        break;
                }
            }
            // The input ran out before a closing END, so any partly collected frame is dropped.
            return null;
        }
    }
}
