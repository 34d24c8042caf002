/*
 * Lists the device subtypes and, through each member's Class attribute, the DeviceType it belongs
 * to, so subtypes can be grouped under their type. Each member also carries a LanguageResources
 * key for its display text. Members are declared in runs by type, and the numeric suffixes in
 * their names repeat across types and even within one type, so a suffix alone does not identify a
 * member. No values are assigned, so each member's number is its position, 0 to 36, and inserting
 * or reordering members renumbers every member after the change. Warning 1591 for missing XML
 * comments is switched off for the whole file.
 */
#pragma warning disable 1591
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;
using System.Resources;

namespace NorreRo.CLV.Models {

    public enum DeviceSubType {

        /// <summary>
        /// ComputingScales_2 has six subtypes, values 0 to 5.
        /// </summary>
        [Class(DeviceType.ComputingScales_2)]
        [LocalizedDescription("DeviceSubType_NonAutoComputingCounterScale_10", typeof(LanguageResources))]
        NonAutoComputingCounterScale_10,

        [Class(DeviceType.ComputingScales_2)]
        [LocalizedDescription("DeviceSubType_AutoComputingCounterScale_11", typeof(LanguageResources))]
        AutoComputingCounterScale_11,

        [Class(DeviceType.ComputingScales_2)]
        [LocalizedDescription("DeviceSubType_NonAutoPOS_20", typeof(LanguageResources))]
        NonAutoPOS_20,

        [Class(DeviceType.ComputingScales_2)]
        [LocalizedDescription("DeviceSubType_AutoPOS_21", typeof(LanguageResources))]
        AutoPOS_21,

        [Class(DeviceType.ComputingScales_2)]
        [LocalizedDescription("DeviceSubType_NonAutoPrepack_30", typeof(LanguageResources))]
        NonAutoPrepack_30,

        [Class(DeviceType.ComputingScales_2)]
        [LocalizedDescription("DeviceSubType_AutoPrepack_31", typeof(LanguageResources))]
        AutoPrepack_31,

        /// <summary>
        /// PlatformScales_3 has eight subtypes, values 6 to 13; the suffix _10 appears twice in
        /// this group, here and on Forklift_10.
        /// </summary>
        [Class(DeviceType.PlatformScales_3)]
        [LocalizedDescription("DeviceSubType_NonAutomatic_10", typeof(LanguageResources))]
        NonAutomatic_10,

        [Class(DeviceType.PlatformScales_3)]
        [LocalizedDescription("DeviceSubType_Automatic_11", typeof(LanguageResources))]
        Automatic_11,

        [Class(DeviceType.PlatformScales_3)]
        [LocalizedDescription("DeviceSubType_PlatformNonAutoClassII_13", typeof(LanguageResources))]
        PlatformNonAutoClassII_13,

        [Class(DeviceType.PlatformScales_3)]
        [LocalizedDescription("DeviceSubType_MultiDeck_20", typeof(LanguageResources))]
        MultiDeck_20,

        [Class(DeviceType.PlatformScales_3)]
        [LocalizedDescription("DeviceSubType_AutoMultiDeck_21", typeof(LanguageResources))]
        AutoMultiDeck_21,

        /// <summary>
        /// Has the same suffix as NonAutomatic_10 under the same type; the two differ only by name
        /// and value (11 versus 6).
        /// </summary>
        [Class(DeviceType.PlatformScales_3)]
        [LocalizedDescription("DeviceSubType_Forklift_10", typeof(LanguageResources))]
        Forklift_10,

        [Class(DeviceType.PlatformScales_3)]
        [LocalizedDescription("DeviceSubType_TankHopper_12", typeof(LanguageResources))]
        TankHopper_12,

        [Class(DeviceType.PlatformScales_3)]
        [LocalizedDescription("DeviceSubType_PlatformBunk_14", typeof(LanguageResources))]
        PlatformBunk_14,

        /// <summary>
        /// HooperScales_4 has only this one subtype, value 14.
        /// </summary>
        [Class(DeviceType.HooperScales_4)]
        [LocalizedDescription("DeviceSubType_WasteWeighers_20", typeof(LanguageResources))]
        WasteWeighers_20,

        /// <summary>
        /// CraneScales_5 has two subtypes, values 15 and 16.
        /// </summary>
        [Class(DeviceType.CraneScales_5)]
        [LocalizedDescription("DeviceSubType_FrontEndLoaders_22", typeof(LanguageResources))]
        FrontEndLoaders_22,
        
        /// <summary>
        /// Shares its _20 suffix with MultiDeck_20 and WasteWeighers_20, which belong to other
        /// types.
        /// </summary>
        [Class(DeviceType.CraneScales_5)]
        [LocalizedDescription("DeviceSubType_NonAutoMultiDeck_20", typeof(LanguageResources))]
        NonAutoMultiDeck_20,

        /// <summary>
        /// Fuel dispenser subtypes.
        /// </summary>
        [Class(DeviceType.Dispensers_50)]
        [LocalizedDescription("DeviceSubType_Retail_10", typeof(LanguageResources))]
        Retail_10,

        /// <summary>
        /// Dispensers_50 runs from Retail_10 (value 17) through BlendingTempComp_21 (value 20).
        /// </summary>
        [Class(DeviceType.Dispensers_50)]
        [LocalizedDescription("DeviceSubType_RetailTempComp_11", typeof(LanguageResources))]
        RetailTempComp_11,

        [Class(DeviceType.Dispensers_50)]
        [LocalizedDescription("DeviceSubType_Blending_20", typeof(LanguageResources))]
        Blending_20,

        [Class(DeviceType.Dispensers_50)]
        [LocalizedDescription("DeviceSubType_BlendingTempComp_21", typeof(LanguageResources))]
        BlendingTempComp_21,

        /// <summary>
        /// Refuellers_51 has two subtypes, values 21 and 22.
        /// </summary>
        [Class(DeviceType.Refuellers_51)]
        [LocalizedDescription("DeviceSubType_Refueller_10", typeof(LanguageResources))]
        Refueller_10,

        [Class(DeviceType.Refuellers_51)]
        [LocalizedDescription("DeviceSubType_RefuellerTempComp_11", typeof(LanguageResources))]
        RefuellerTempComp_11,
        
        /// <summary>
        /// BulkMeters_52 has eight subtypes, values 23 to 30.
        /// </summary>
        [Class(DeviceType.BulkMeters_52)]
        [LocalizedDescription("DeviceSubType_RackMeter_10", typeof(LanguageResources))]
        RackMeter_10,

        [Class(DeviceType.BulkMeters_52)]
        [LocalizedDescription("DeviceSubType_RackMeterTempComp_11", typeof(LanguageResources))]
        RackMeterTempComp_11,

        [Class(DeviceType.BulkMeters_52)]
        [LocalizedDescription("DeviceSubType_RackMeterComplex_12", typeof(LanguageResources))]
        RackMeterComplex_12,

        [Class(DeviceType.BulkMeters_52)]
        [LocalizedDescription("DeviceSubType_RackPressComp_13", typeof(LanguageResources))]
        RackPressComp_13,

        [Class(DeviceType.BulkMeters_52)]
        [LocalizedDescription("DeviceSubType_TruckMountedMeter_20", typeof(LanguageResources))]
        TruckMountedMeter_20,

        [Class(DeviceType.BulkMeters_52)]
        [LocalizedDescription("DeviceSubType_TruckMountedMeterTempComp_21", typeof(LanguageResources))]
        TruckMountedMeterTempComp_21,

        [Class(DeviceType.BulkMeters_52)]
        [LocalizedDescription("DeviceSubType_TruckMountedMeterComplex_22", typeof(LanguageResources))]
        TruckMountedMeterComplex_22,

        [Class(DeviceType.BulkMeters_52)]
        [LocalizedDescription("DeviceSubType_TruckMountedMeterPressComp_23", typeof(LanguageResources))]
        TruckMountedMeterPressComp_23,

        /// <summary>
        /// MassFlowMeter_53 has two subtypes, values 31 and 32.
        /// </summary>
        [Class(DeviceType.MassFlowMeter_53)]
        [LocalizedDescription("DeviceSubType_Uncompensated_10", typeof(LanguageResources))]
        Uncompensated_10,
        
        [Class(DeviceType.MassFlowMeter_53)]
        [LocalizedDescription("DeviceSubType_TemperatureCompensated_11", typeof(LanguageResources))]
        TemperatureCompensated_11,

        /// <summary>
        /// SlowFlowMeters_54 has two subtypes, values 33 and 34.
        /// </summary>
        [Class(DeviceType.SlowFlowMeters_54)]
        [LocalizedDescription("DeviceSubType_NonAutoSingleDeck_30", typeof(LanguageResources))]
        NonAutoSingleDeck_30,

        [Class(DeviceType.SlowFlowMeters_54)]
        [LocalizedDescription("DeviceSubType_AutoSingleDeck_31", typeof(LanguageResources))]
        AutoSingleDeck_31,

        /// <summary>
        /// GravityMeters_55 has the last two subtypes, values 35 and 36.
        /// </summary>
        [Class(DeviceType.GravityMeters_55)]
        [LocalizedDescription("DeviceSubType_NonAutoMultiDeckVS_40", typeof(LanguageResources))]
        NonAutoMultiDeckVS_40,

        /// <summary>
        /// This is the last member. ConveyorBeltScales_6, OverheadRailScales_7, OnBoardWeighing_8,
        /// VehicleScales_9, RailwayScales_10 and WeighingMechanism_1 get no subtype from this enum.
        /// </summary>
        [Class(DeviceType.GravityMeters_55)]
        [LocalizedDescription("DeviceSubType_AutoMultiDeckVS_41", typeof(LanguageResources))]
        AutoMultiDeckVS_41
    }
}
#pragma warning restore 1591
