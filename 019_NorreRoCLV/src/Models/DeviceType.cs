using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;
using System.Resources;

namespace NorreRo.CLV.Models {
    /// <summary>
    /// Class Type Codes
    /// </summary>
    public enum DeviceType {
        /// <summary>
        /// Computing Scales
        /// </summary>
        [LocalizedDescription("DeviceType_ComputingScales_2", typeof(LanguageResources))]
        ComputingScales_2,
        /// <summary>
        /// Platform Scales
        /// </summary>
        [LocalizedDescription("DeviceType_PlatformScales_3", typeof(LanguageResources))]
        PlatformScales_3,
        /// <summary>
        /// Hooper Scales
        /// </summary>
        [LocalizedDescription("DeviceType_HooperScales_4", typeof(LanguageResources))]
        HooperScales_4,
        /// <summary>
        /// Crane Scales
        /// </summary>
        [LocalizedDescription("DeviceType_CraneScales_5", typeof(LanguageResources))]
        CraneScales_5,
        /// <summary>
        /// Conveyor Belt Scales
        /// </summary>
        [LocalizedDescription("DeviceType_ConveyorBeltScales_6", typeof(LanguageResources))]
        ConveyorBeltScales_6,
        /// <summary>
        /// Overhead Rail Scales
        /// </summary>
        [LocalizedDescription("DeviceType_OverheadRailScales_7", typeof(LanguageResources))]
        OverheadRailScales_7,
        /// <summary>
        ///On-board Weighing
        /// </summary>
        [LocalizedDescription("DeviceType_OnBoardWeighing_8", typeof(LanguageResources))]
        OnBoardWeighing_8,
        /// <summary>
        /// Vehicle Scales
        /// </summary>
        [LocalizedDescription("DeviceType_VehicleScales_9", typeof(LanguageResources))]
        VehicleScales_9,
        /// <summary>
        /// Railway Scales
        /// </summary>
        [LocalizedDescription("DeviceType_RailwayScales_10", typeof(LanguageResources))]
        RailwayScales_10,
        /// <summary>
        /// Dispensers
        /// </summary>
        [LocalizedDescription("DeviceType_Dispensers_50", typeof(LanguageResources))]
        Dispensers_50,
        /// <summary>
        /// Refuellers
        /// </summary>
        [LocalizedDescription("DeviceType_Refuellers_51", typeof(LanguageResources))]
        Refuellers_51,
        /// <summary>
        /// Bulk Meters
        /// </summary>
        [LocalizedDescription("DeviceType_BulkMeters_52", typeof(LanguageResources))]
        BulkMeters_52,
        /// <summary>
        /// Mass Flow Meters
        /// </summary>
        [LocalizedDescription("DeviceType_MassFlowMeter_53", typeof(LanguageResources))]
        MassFlowMeter_53,
        /// <summary>
        /// Slow Flow Meters
        /// </summary>
        [LocalizedDescription("DeviceType_SlowFlowMeters_54", typeof(LanguageResources))]
        SlowFlowMeters_54,
        /// <summary>
        /// Gravity Meters
        /// </summary>
        [LocalizedDescription("DeviceType_GravityMeters_55", typeof(LanguageResources))]
        GravityMeters_55,
        /// <summary>
        /// Weighing Mechanisms (class type code 1)
        /// </summary>
        [LocalizedDescription("DeviceType_WeighingMechanism_1", typeof(LanguageResources))]
        WeighingMechanism_1
    }
}
