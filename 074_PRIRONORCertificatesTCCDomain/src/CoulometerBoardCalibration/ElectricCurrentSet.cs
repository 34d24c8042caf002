namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration
{
    /// <summary>
    /// The generator currents a coulometer board is calibrated at, lowest first; each member's number is its current in mA (the systematic error takes the nominal current from it).
    /// </summary>
    public enum ElectricCurrentSet
    {
        ElectricCurrent000 = 0,
        ElectricCurrent050 = 50,
        ElectricCurrent100 = 100,
        ElectricCurrent200 = 200,
        ElectricCurrent300 = 300,
        ElectricCurrent400 = 400,

        /// <summary>The names the LARS result mapping gives the same currents.</summary>
        I0 = ElectricCurrent000,
        I50 = ElectricCurrent050,
        I100 = ElectricCurrent100,
        I200 = ElectricCurrent200,
        I300 = ElectricCurrent300,
        I400 = ElectricCurrent400
    }
}
