namespace PRIRONOR.Certificates.Shared.Domain.TestLoadData
{
    /// <summary>CMV finder service provides CMV for a test load value.</summary>
    public interface ITestLoadCmvService
    {
        /// <summary>
        /// Builds a CMV from a raw value and an optional tare; the result may be null.
        /// </summary>
        Types.Numeric? CreateCmv(decimal cmv, Types.Numeric? tare);
    }
}
