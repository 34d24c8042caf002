namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruck
{
    /// <summary>
    /// The accuracy of zero of a non-truck eccentricity test; with the zero method on a range read
    /// finer than its interval, its error is given in the readability (see the base).
    /// </summary>
    public class EccentricityNonTruckAccuracyOfZeroViewModel : EccentricityAccuracyOfZeroViewModelBase
    {
        public EccentricityNonTruckAccuracyOfZeroViewModel(EccentricityTestBaseViewModel parent, string title) : base(parent, title)
        {
        }
    }
}
