namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    ///<summary>
    /// Enumeration class containing type of Certificates.
    ///</summary>
    public enum CertificateType
    {
        ///<summary>
        /// Acc - Calibration certificate.
        ///</summary>
        Acc,
        ///<summary>
        /// Type approval certificate.
        ///</summary>
        Ctr
    }
}
