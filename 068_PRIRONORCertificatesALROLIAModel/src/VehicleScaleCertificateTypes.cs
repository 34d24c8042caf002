namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Regulatory basis for the certificate.
    /// </summary>
    public enum VehicleScaleCertificateTypes
    {
        UnitedStates,
        Canada,
        Mexico,
        OIML,
        // The method screen's certificate kinds (names of the countries' kinds above are aliases).
        Reverification,
        // The test screens' report kinds.
        MultipleReadingReportWithDecriptionForMultipleEquipmentLocations, MasterNTEPAndOIMLCertificates,
        CanadianVehicle = Canada, NTEP_MX = Mexico, OIMLVehicle = OIML, Oiml = OIML
    }
}
