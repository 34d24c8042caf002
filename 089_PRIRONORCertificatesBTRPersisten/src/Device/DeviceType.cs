/*
 * Classifies a device. Members take implicit integer values by position, starting with Other at
 * zero.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Device
{
    public enum DeviceType
    {
        Other,
        CheckWeigher,
        AutomaticWeighing,
        Barcode,
        Titrator,
        Weighing,
        MetalDetector,
        Thermal,
        Terminal,
        XRay,
        Accessories,
        AutoChem,
        DRInstrument,
        Dimensioning,
        Pipettes,
        Ph,
        Pro,
        Vision,
        Quantos,
        UvVis,

        /// <summary>
        /// Inserting a member anywhere shifts the integer value of every later member.
        /// XmlSerializer writes names, so renaming a member stops older XML from reading back.
        /// </summary>
        NotDefined,

        AbovegroundStorageTank,

        Balance,

        Crane,

        FLoorScale,

        FillingMachine,

        FlowMeter,

        GasCylinders,

        GranulesDosingMachine,

        Hopperscale,

        IncorrectTare,

        MassMetre,

        MechanicalScale,

        MetrologicalScale,

        RoadScale,

        MicroVolumeMetering,

        Monorail,

        RailwayScale,

        ScalesForPurity,

        TankerTruck,

        TorqueMeter,

        UndergroundCryogenicTank,

        UndergroundTanks,

        VehicleScale,

        VehicleScaleIncomplete,

        VehicleScaleComplete,

        WertheimerCylinder,

        Fueling
    }
}
