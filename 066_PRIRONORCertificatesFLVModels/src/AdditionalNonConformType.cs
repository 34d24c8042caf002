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
        NotApplicable,
        // The results screen's name of a non-conformity.
        Nok = NotConform,
        // Kinds the additional non-conformities screen names: a measurement non-conformity (its
        // entries go to the weighing tests' remarks) and one outside the 92/04/12 decree's list.
        Measurement = 4,
        Outside920412 = 5
    }
}
