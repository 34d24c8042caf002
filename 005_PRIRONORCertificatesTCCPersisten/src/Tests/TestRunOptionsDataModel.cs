namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests
{
    /// <summary>
    /// Enumeration of Burette Test Run Options, the primary reason for this is the stroke length variation for machines outside of the USA
    /// </summary>
    public enum TestRunOptionsDataModel
    {
        /// <summary>
        /// No options set (used default option)
        /// </summary>
        None = 0,

        /// <summary>
        /// 40 stroke length ml
        /// </summary>
        StrokeLength40,

        /// <summary>
        /// 65 stroke length ml
        /// </summary>
        StrokeLength65,

        /// <summary>
        /// The run options written by the infrastructure
        /// </summary>
        Auto,

        FastResults,

        Manual
    }
}
