namespace PRIRONOR.Certificates.Shared.Enums
{
    public enum WeightSetClass
    {
        /// <summary>
        /// Only E1 is pinned to 0. Reordering or inserting members changes the values that follow.
        /// </summary>
        E1		= 0,
        E2,
        F1,
        F2,
        M1,
        M2,
        M3,
        M1_2,
        M2_3,
        Astm0,
        Astm1,
        Astm2,
        Astm3,
        Astm4,
        Astm5,
        Astm6,
        Astm7,
        NistF,
        M3000,
        M5000,
        M6000,
        Seuil,
        // Weights whose class is not given or that have none, and the accuracy class 0 weights
        // (the BTR CMV rules tell them apart from the classes above).
        NotSpecified,
        NoClass,
        AccuracyClass0
    }
}
