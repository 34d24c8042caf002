/*
 * Number and certification fields shared by certificate test samples and stored-specification test
 * samples.
 */
namespace PRIRONOR.Certificates.XrPv.XrPvModels.Contracts
{
    public interface ITestSample
    {
        int Number { get; set; }
        string Certification { get; set; }
    }
}
