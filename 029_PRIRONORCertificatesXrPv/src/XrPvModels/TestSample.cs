/*
 * Test sample held on a certificate. The static copier moves both fields between any two
 * ITestSample objects, so it works in either direction between certificate and specification.
 */
using System;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace PRIRONOR.Certificates.XrPv.XrPvModels
{
    [Serializable]
    public class TestSample : ITestSample
    {
        public int Number { get; set; }
        public string Certification { get; set; }

        public static void TranslateTestSampleData(ITestSample copyFrom, ITestSample copyTo)
        {
            copyTo.Certification = copyFrom.Certification;
            copyTo.Number = copyFrom.Number;
        }
    }
}
