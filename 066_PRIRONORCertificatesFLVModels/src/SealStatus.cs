namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum SealStatus
    {
        /// <summary>
        /// Conform is zero and is the default.
        /// </summary>
        Conform = 0,
        NonConform,
        // The results screen's name: the seal question answered yes (a seal remark to report).
        Yes = NonConform
    }
}
