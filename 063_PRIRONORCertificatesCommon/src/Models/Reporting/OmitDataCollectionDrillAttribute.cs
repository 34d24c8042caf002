namespace PRIRONOR.Certificates.Common.Models.Reporting
{
    using System;

    /// <summary>
    ///     Omits data collection down the branch of the marked property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OmitDataCollectionDrillAttribute : Attribute
    {
    }
}
