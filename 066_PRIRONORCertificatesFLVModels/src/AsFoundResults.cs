/*
 * As-found result codes take implicit values from 0 (DC9_D9) upward, so inserting or reordering
 * members shifts every later value.
 */
namespace PRIRONOR.Certificates.FLV.Models {

    public enum AsFoundResults {
        DC9_D9,
        DC8_D8,
        DC7_D7,
        DC6_D6,
        DC5_D5,
        DC4_D4,
        DC3_D3,
        DC2_D2,
        DC1_D1,

        DT9_9,
        DT8_8,
        DT7_7,
        DT6_6,
        DT5_5,
        DT4_4,
        DT3_3,
        DT2_2,
        DT1_1,

        NonMeasurement_N,
        Installation_I,
        UsageInfraction_U,
        Compliant_C
    }
}
