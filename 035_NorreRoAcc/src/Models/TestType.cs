namespace NorreRo.Acc.Models
{
    /// <summary>
    /// The ACC test a tolerance or a reading belongs to.
    /// </summary>
    public enum TestType
    {
        ErrorOfIndication,
        Eccentricity,
        Repeatability,
    }
}
