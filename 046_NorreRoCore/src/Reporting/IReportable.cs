namespace NorreRo.Core.Reporting
{
    /// <summary>
    ///     Interface for the item that is reportable
    /// </summary>
    public interface IReportable
    {
        /// <summary>
        ///     Gets the whole object as <see cref="ReportingItemDefinition" />
        /// </summary>
        /// <param name="value">Value of the property</param>
        /// <returns>
        ///     Whole object as <see cref="ReportingItemDefinition" />
        /// </returns>
        ReportingItemDefinition ToReportingItemDefinition(string value);
    }
}
