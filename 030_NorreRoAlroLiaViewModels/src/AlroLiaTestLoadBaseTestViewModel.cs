using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
    /// <summary>
    /// Base for ALROLIA tests run at one test load (eccentricity, repeatability): the tolerance of
    /// the load, its readability and the device's largest capacity. Each test keeps its own load and
    /// hands load and tolerance on to its readings in UpdateReadings.
    /// </summary>
    public abstract class AlroLiaTestLoadBaseTestViewModel : AlroLiaBaseTestViewModel
    {
        private double _tolerance;
        private double _readability;

        protected AlroLiaTestLoadBaseTestViewModel(BaseTestRunViewModel<IOVscCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
            MaxCapacity = CurrentCertificate.Device.GetMaxCapacity(RangeOption.First);
        }

        protected abstract void UpdateReadings();

        public virtual double Tolerance
        {
            get { return _tolerance; }
            set
            {
                _tolerance = value;
                // The readings take the new tolerance before bindings hear of it.
                UpdateReadings();
                ToleranceUpdated();
            }
        }

        public double Readability
        {
            get { return _readability; }
            set
            {
                _readability = value;
                RaisePropertyChanged(() => Readability);
                RaisePropertyChanged(() => FormatString);
            }
        }

        public double MaxCapacity { get; private set; }

        public virtual string FormatString
        {
            get { return Readability.GetFormatString(); }
        }

        protected virtual void ToleranceUpdated()
        {
            RaisePropertyChanged(() => Tolerance);
        }
    }
}
