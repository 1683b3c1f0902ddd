/*
 * Builds and reads the three-byte rejection reply that carries the rejected service id and a
 * reason code from NegativeResponseCode.
 */
using DiveCANNetwork.DiveCAN;

namespace DiveCANNetwork.UDS
{
    public class NegativeResponse
    {
        private const int SERVICE_MESSAGE_ID = ServiceMessage.NegativeResponse;

        private int _requestServiceId;
        private int _responseCode;

        public NegativeResponse(int requestServiceId, int responseCode)
        {
            _requestServiceId = requestServiceId;
            _responseCode = responseCode;
        }

        public int RequestServiceId {
            get { return _requestServiceId; }
        }

        public int ResponseCode {
            get { return _responseCode; }
        }

        public byte[] DataGram
        {
            get {
                // Layout is the 0x7F marker, then the request's service id, then the code; each
                // cast keeps only the low 8 bits.
                return new byte[] { SERVICE_MESSAGE_ID, (byte)_requestServiceId, (byte)_responseCode };
            }
        }

        public static NegativeResponse Parse(byte[] dataGram) {
            // Accepts only exactly three bytes that start with the marker; null, other lengths and
            // other first bytes give null.
            if ((dataGram != null) && (dataGram.Length == 3) && (dataGram[0] == SERVICE_MESSAGE_ID)) {
                byte requestServiceId = dataGram[1];
                int responseCode = dataGram[2];
                return new NegativeResponse(requestServiceId, responseCode);
            }
            return null;
        }
    }
}
