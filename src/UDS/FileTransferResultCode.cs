/*
 * Named integer outcomes of a file transfer: success, CRC mismatch or file version mismatch.
 */
namespace DiveCANNetwork.UDS
{
    public class FileTransferResultCode
    {
        public const int SUCCESS = 0;
        public const int CRC_ERROR = 1;
        public const int FILE_VERSION_ERROR = 2;
    }
}
