namespace NorreRo.Core.Reporting
{
    using System;

    /// <summary>
    ///     Omits Data Collect down a branch.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OmitDataCollectionDrillAttribute : Attribute
    {
    }
}
