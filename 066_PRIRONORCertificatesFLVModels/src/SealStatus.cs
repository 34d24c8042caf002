namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum SealStatus
    {
        /// <summary>
        /// Conform is zero and is the default.
        /// </summary>
        Conform = 0,
        NonConform
    }
}
