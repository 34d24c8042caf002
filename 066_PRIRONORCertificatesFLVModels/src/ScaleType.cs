namespace PRIRONOR.Certificates.FLV.Models
{
    public enum ScaleType
    {
        /// <summary>
        /// Values are implicit and follow declaration order; the number in each name is not the
        /// enum value.
        /// </summary>
        StandardPlatter4,
        StandardPlatter6,
        StandardPlatter8,
        StandardPlatter10,
        StandardPlatter12,
        StandardPlatter14,
        Triangle3,
        Hopper3,
        Hanger0Skip,
        Rail3,
        ForkliftPallet2,
        RollingWeight1Way3,
        RollingWeight2Way6,
        // Platter and truck shapes the eccentricity screens of another version name, added at the end.
        Standard, Round, Oval, LShaped, TShaped, UShaped,
        Rectangle3x4, Rectangle4x6, Rectangle5x8, Rectangle10x10, Rectangle10x14, Rectangle10x16,
        Axle, Cat5, Cat6, Forklift, ForkliftCustom, Hydraulic,
        OrdinaryDigital, OrdinaryMechanical, OrdinaryMechanicalLow, PlatformFloorDigital, PlatformFloorMechanical,
        PlatformFloorMechanicalEU, PlatformFloorMechanicalHigh, FourTiltingScaleDigital, FourTiltingScaleDigital10o,
        FourTiltingScaleMechanical, LargeForkliftPalletMechanical, SuspensionMechanical, TankDigital,
        // The hanging and suspended scales the accuracy-of-zero eccentricity screen names: hook and
        // yield positions, bridges and suspensions.
        NonMonoRailHookPosition, YieldPosition, NonMonoRailHook, YieldBridge, YieldSuspension, SuspensionBridge
    }
}
