namespace NorreRo.FLV.ViewModels.Tests
{
    /// <summary>
    /// The truck scale eccentricity test as its calculations read it: its readings and its
    /// accuracy-of-zero check.
    /// </summary>
    public interface IEccentricityTruckTestViewModelData : IEccentricityTestViewModel
    {
    }
}
