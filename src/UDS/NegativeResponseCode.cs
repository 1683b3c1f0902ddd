/*
 * Byte reason codes for a rejection: bad length or format, wrong conditions or sequence, out of
 * range, denied access, refused or suspended transfer, programming failure, wrong block counter,
 * or voltage too high or too low.
 */
namespace DiveCANNetwork.UDS
{
    public class NegativeResponseCode
    {
        public const int IncorrectMessageLengthOrInvalidFormat = 0x13;
        public const int ConditionsNotCorrect = 0x22;
        public const int RequestSequenceError = 0x24;
        public const int RequestOutOfRange = 0x31;
        public const int SecurityAccessDenied = 0x33;
        public const int UploadDownloadNotAccepted = 0x70;
        public const int TransferDataSuspended = 0x71;
        public const int GeneralProgrammingFailure = 0x72;
        public const int WrongBlockSequenceCounter = 0x73;
        public const int VoltageTooHigh = 0x92;
        public const int VoltageTooLow = 0x93;
    }
}
