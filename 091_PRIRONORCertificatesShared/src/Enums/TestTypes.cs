/*
 * Flags form of TestType with one bit per test, so these values differ from TestType's.
 */
using System;

namespace PRIRONOR.Certificates.Shared.Enums
{
    [Flags]
    public enum TestTypes
    {
        None = 0,
        Repeatability = 0x01,
        Eccentricity = 0x02,
        Linearity = 0x04,
        Sensitivity = 0x08
    }
}
