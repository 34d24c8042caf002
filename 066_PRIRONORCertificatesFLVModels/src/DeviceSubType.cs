/*
 * Lists 37 device subtypes whose implicit values, 0 to 36, come from their position. The number at
 * the end of each name is not its value, and these suffixes repeat across groups, with _10 used
 * seven times and _20 six times.
 */
namespace PRIRONOR.Certificates.FLV.Models {

    public enum DeviceSubType {
        NonAutoComputingCounterScale_10,
        AutoComputingCounterScale_11,

        NonAutoPOS_20,
        AutoPOS_21,

        NonAutoPrepack_30,
        AutoPrepack_31,

        NonAutomatic_10,
        Automatic_11,

        PlatformNonAutoClassII_13,

        MultiDeck_20,
        AutoMultiDeck_21,

        Forklift_10,

        TankHopper_12,

        PlatformBunk_14,

        WasteWeighers_20,

        FrontEndLoaders_22,

        NonAutoMultiDeck_20,

        /// <summary>
        /// For example, Retail_10 is the eighteenth member, so its value is 17, not 10.
        /// </summary>
        Retail_10,
        RetailTempComp_11,

        Blending_20,
        BlendingTempComp_21,

        Refueller_10,
        RefuellerTempComp_11,

        RackMeter_10,
        RackMeterTempComp_11,
        RackMeterComplex_12,
        RackPressComp_13,

        TruckMountedMeter_20,
        TruckMountedMeterTempComp_21,
        TruckMountedMeterComplex_22,
        TruckMountedMeterPressComp_23,

        Uncompensated_10,
        TemperatureCompensated_11,

        NonAutoSingleDeck_30,
        AutoSingleDeck_31,

        NonAutoMultiDeckVS_40,
        AutoMultiDeckVS_41
    }
}
