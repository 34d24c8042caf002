using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// View Model class for the Weighing Type Test(TR) Readings(TV) datagrid view controller.
    /// </summary>
    public abstract class DkdWeighingReadingViewModel<TV> : BaseWeighingReadingViewModel<TV, IDkdCertificate> where TV : BaseTestViewModel<IDkdCertificate>
    {
        protected DkdWeighingReadingViewModel(TV testViewModel) : base(testViewModel)
        {
        }

        public override void ResetReadability()
        {
            // d1 is known by mouse position,
            // d0 is the d reduced by change over.
            // The changeover readability is:
            // d0 = d1 * 10^n = (d1 * 10) * 10^(n-1)
            // When it's the last range, d1 can be the same as the previous range's d0.
            // When this happens, we use d1 from the previous range as the d1 reported to the user.
            // Only when the last range is selected, equals bridge will restore the previous range's n.
            if (TestViewModel.BaseViewModel.CurrentCertificate.Device.IsMaxNMinusD)
            {
                // Increase and decrease commands must be refreshed after readability changes,
                // since the range they can reach depends on it.
                Readability = CurrentCertificate.Device.GetReadability(CurrentRange);
                IncreaseRangeCommand.RaiseCanExecuteChanged();
                DecreaseRangeCommand.RaiseCanExecuteChanged();
                // Looks up the range for the last load minus one readability step, so a load
                // sitting exactly on a boundary falls into the lower range.
                var range = CurrentCertificate.Device.GetRange(LastLoad - Readability, LastTare, false);
                // A range offset of -1 or +1 moves one range down or up; at the first or last
                // range it stays where it is.
                if (RangeOffset == -1)
                    range = range.Previous ?? range;
                if (RangeOffset == +1)
                    range = range.Next ?? range;

                // Stepping up uses this range's readability while stepping down uses the
                // readability of the looked-up range, so the two steps can differ near a
                // changeover.
                Increment = Readability;
                Decrement = CurrentCertificate.Device.GetReadability(range);
            }
            else
                base.ResetReadability();
        }
    }
}
