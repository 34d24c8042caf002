namespace PRIRONOR.Certificates.FLV.Models {
    /// <summary>
    /// Values are implicit; Scheet is zero and is the default.
    /// </summary>
    public enum FlvTestMethod
    {
        Scheet, EEqualD, OneTenthE, Quickly,
        // Methods the test screens of another version name (tare, repeatability, eccentricity,
        // accuracy of zero, test-load intervals), added at the end.
        Electronic, NotApplicable, Standard, Optimized, TwoLoad, TwoLoad2, FourLoad, ASTM, NTEP, OIML,
        ZeroMethod, NonzeroMethod, SubstitutionMethod, NonSubstitutionMethod, Shift,
        AccuracyFor1_2_3_Range, AccuracyFor4_And_5_Range, Adjustment, Method_A, Method_B, Method_C,
        Substitution = SubstitutionMethod
    }
}
