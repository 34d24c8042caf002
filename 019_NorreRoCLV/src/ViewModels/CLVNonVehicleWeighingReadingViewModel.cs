using NorreRo.Core.ViewModels;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// A weighing reading of a non-vehicle device: its tolerance is the certificate's non-vehicle
    /// tolerance at the reading's load (the acceptance tolerance where the inspection asks for it).
    /// </summary>
    public abstract class CLVNonVehicleWeighingReadingViewModel<TV> : CLVWeighingReadingViewModel<TV>
        where TV : CLVBaseTestViewModel
    {
        protected CLVNonVehicleWeighingReadingViewModel(TV testViewModel) : base(testViewModel)
        {
        }

        /// <summary> A reading can be entered while its screen is editable. </summary>
        public bool IsEnabled => IsEditingEnabled;

        protected override void UpdateTolerance()
        {
            Tolerance = CurrentCertificate.GetNonVehicleTolerance(TestLoad, CurrentCertificate.UseAcceptanceTolerance);
        }
    }
}
