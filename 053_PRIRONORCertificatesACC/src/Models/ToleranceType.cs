using System;

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// None is 1, not 0, so a value of 0 has no name. Test flags with HasFlag, not equality.
    /// </summary>
    [Flags]
    public enum ToleranceType
    {
        None = 0x0001,
        Verification = 0x0002,
        Process = 0x0004,
        Manufacturer = 0x0008,
        Customer = 0x0010,
        Scc = 0x0020,
        Oiml = 0x0040,
        Hb44 = 0x0080,
        Gwp = 0x0100,
        Usp = 0x0200,
        // No limit under the Maryland rules, or under classes I-III of annex 9 (a tolerance without a value).
        MarylandTolerance = 0x0400,
        Class123Annex9 = 0x0800,
        // The uncertainty annexes a method may pick instead of a tolerance: a class II uncertainty budget, or U(acc) added to U(sample).
        Class_II_Uncertainty_Budget = 0x1000,
        Add_U_acc_to_U_Sample = 0x2000,
    }
}
