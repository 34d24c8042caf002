namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum AdditionalNonConformType
    {
        /// <summary>
        /// Conform is explicitly zero, so a default-initialised field reads as Conform.
        /// </summary>
        Conform = 0,
        NotConform,
        Remark,
        NotApplicable
    }
}
