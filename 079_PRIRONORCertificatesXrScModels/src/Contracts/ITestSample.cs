namespace PRIRONOR.Certificates.XrSc.Models.Contracts
{
    /// <summary>
    /// The test sample contract
    /// </summary>
    public interface ITestSample
    {
        /// <summary>
        /// Gets or sets the Sample Number
        /// </summary>
        int Number { get; set; }

        /// <summary>
        /// Gets or sets the certification choice
        /// </summary>
        string Certification { get; set; }
    }
}
