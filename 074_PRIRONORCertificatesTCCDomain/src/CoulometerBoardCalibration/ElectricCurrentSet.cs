namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration
{
    /// <summary>
    /// The generator currents a coulometer board is calibrated at, lowest first.
    /// </summary>
    public enum ElectricCurrentSet
    {
        ElectricCurrent000,
        ElectricCurrent050,
        ElectricCurrent100,
        ElectricCurrent200,
        ElectricCurrent300,
        ElectricCurrent400,

        /// <summary>The names the LARS result mapping gives the same currents.</summary>
        I0 = ElectricCurrent000,
        I50 = ElectricCurrent050,
        I100 = ElectricCurrent100,
        I200 = ElectricCurrent200,
        I300 = ElectricCurrent300,
        I400 = ElectricCurrent400
    }
}
