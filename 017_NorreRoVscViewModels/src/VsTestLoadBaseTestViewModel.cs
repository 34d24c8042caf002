/*
 * Base for tests driven by one test load. Setting the load looks up the device readability for
 * that load. Unless the tolerance is customer-specified, it also looks up the certificate
 * tolerance for that load. It then asks the subclass to recompute its readings. Max capacity is
 * read once, from the device's single range, at construction.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models;
using NorreRo.Core.ViewModels;
using ISFS.WPF.Core.DataModels;

namespace NorreRo.Vsc.ViewModels
{
    using PRIRONOR.Certificates.Common.Utils;

    public abstract class VsTestLoadBaseTestViewModel : VsBaseTestViewModel
    {
        private double _tolerance;

        private double _testLoad;

        private double _readability;

        /// <summary>
        /// Called after each tolerance or test load change; subclasses recompute their dependent
        /// readings here.
        /// </summary>
        protected abstract void UpdateReadings();
        
        protected VsTestLoadBaseTestViewModel(BaseTestRunViewModel<IVsCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
            this.MaxCapacity = this.CurrentCertificate.Device.GetMaxCapacity(RangeOption.SingleRange);
        }

        public virtual double Tolerance
        {
            get
            {
                return this._tolerance;
            }

            set
            {
                this._tolerance = value;
                // Readings are recomputed before ToleranceUpdated raises the change notice, so an
                // override of ToleranceUpdated must keep that raise or the tolerance binding goes
                // stale.
                UpdateReadings();
                ToleranceUpdated();
            }
        }

        public virtual double TestLoad
        {
            get
            {
                return this._testLoad;
            }

            set
            {
                this._testLoad = value;
                this.RaisePropertyChanged(() => TestLoad);
                this.Readability = this.CurrentCertificate.Device.GetReadability(this._testLoad);
                // With a customer specification the tolerance keeps its entered value. Otherwise
                // assigning it runs UpdateReadings as well, so readings are recomputed twice for
                // one load change.
                if (!this.IsCustomerSpecification)
                {
                    this.Tolerance = this.CurrentCertificate.GetTolerence(this._testLoad);
                }
                UpdateReadings();
            }
        }

        public double Readability
        {
            get
            {
                return this._readability;
            }

            set
            {
                this._readability = value;
                this.RaisePropertyChanged(() => this.Readability);
            }
        }

        public double MaxCapacity { get; private set; }

        public string FormatString
        {
            get
            {
                return this.Readability.GetFormatString();
            }
        }

        protected virtual void ToleranceUpdated()
        {
            this.RaisePropertyChanged(() => Tolerance);
        }
    }
}
