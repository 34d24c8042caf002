/*
 * Stored-specification copy of a test sample, with the same fields as TestSample, so
 * TranslateTestSampleData can fill either one.
 */
using System;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace PRIRONOR.Certificates.XrPv.XrPvSpecification
{
    [Serializable]
    public class TestSampleSpecificationData : ITestSample
    {
        public int Number { get; set; }
        public string Certification { get; set; }
    }
}
