/*
 * Holds fixed integer setting indexes: two for the model number's ASCII parts and four for
 * colours.
 */
namespace DiveCANNetwork.UDS
{
    public class DataIdSettingIndexes
    {
        public const int MODEL_NUMBER_ASCII_1 = 350;
        public const int MODEL_NUMBER_ASCII_2 = 351;
        
        public const int BEZEL_COLOUR = 354;
        public const int CHASSIS_COLOUR = 355;
        public const int BUTTONS_COLOUR = 358;
        public const int STRAP_COLOUR = 359;
    }
}
