namespace PRIRONOR.Certificates.FLV.Models {

    /// <summary>
    /// Voluntary is zero, the default of an unset field.
    /// </summary>
    public enum FLVTypeOfRepair
    {
        Voluntary, Prescribed,
        // The results screen's name of a prescribed repair (a prescribed part inspection).
        PrescribedPartInspection = Prescribed
    }
}
