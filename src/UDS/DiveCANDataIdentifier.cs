using System;

namespace DiveCANNetwork.UDS
{
    /// <summary>
    /// Identifiers are 16 bits and are sent high byte first; bits above 16 are not sent. The
    /// trailing numbers in the comments are the low byte in decimal.
    /// </summary>
    public class DiveCANDataIdentifier
    {
        public const int QueryBusDevices = 0x8000; //0

        public const int SerialNumber = 0x8010;//16
        public const int SoftwareVersion = 0x8011;//17
        public const int FirmwareLanguage = 0x8012;//18 - Text or CAN bus.
        public const int FirmwareDownloadSupported = 0x8020;//32 - Tells you the max message size that is supported for downloading new firmware (If this isn't supported, it means a deice can only be upgraded by being serviced in the factory or returned to the factory)
        public const int LogUploadSupported = 0x8021;//33 - Tells you the max message size that is supported for uploading the device log (If this isn't supported, it mean sthe device log can't be uploaded from the device)
        public const int ForwardCANFrames = 0x8030;//48 - Tells the device whether to forward CAN frames from the bridge to the content
        public const int AddressConfiguration = 0x8040;//64 - Tells us the node ID and display address preference
        public const int HardwareType = 0x8050;//80 - Indicates the hardware type based on the Hardware Type Enum

        /// <summary>
        /// These are the two ends of a 256-value identifier block, 0x8100 through 0x81FF.
        /// </summary>
        public const int QueryDeviceInfoLow = 0x8100;
        public const int QueryDeviceInfoHigh = 0x81FF;

        public const int UpdateStartupText = 0x9010;
        public const int UpdateImageSupported = 0x9011;
        public const int RevertStartupImage = 0x9012;

        public const int GracefulExit = 0x9020;

        public const int ReadWriteTime = 0x9030;
        public const int ReadWriteUTC = 0x9031;
        public const int ReadWriteTimeZone = 0x9032;
        public const int ReadWriteDaylightTime = 0x9033;
        public const int AILockout = 0x9076;
        public const int SpeedBoost = 0x9100;
    }
}
