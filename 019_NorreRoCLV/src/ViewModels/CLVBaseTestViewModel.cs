using System.Collections.Generic;
using System.Windows.Input;
using NorreRo.CLV.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Base of one legal-inspection test: the device's unit, whether the as-found pass is the one
    /// running, and the focus hand-back to the entry control.
    /// </summary>
    public abstract class CLVBaseTestViewModel : BaseTestViewModel<ICLVCertificate>, IFailingCert
    {
        private bool _isFocusValid;
        private ICommand _resetFocusCommand;
        private string _unitOfMeasure;
        private double _verification;

        protected CLVBaseTestViewModel(BaseTestRunViewModel<ICLVCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
        }

        /// <summary> True while the as-found pass runs (its results must stay as recorded). </summary>
        public bool AsFoundPerformed
        {
            get { return CurrentCertificate.CurrentOption == Options.AsFound; }
        }

        /// <summary> The device's unit, unless a test sets its own. </summary>
        public virtual string UnitOfMeasure
        {
            get { return _unitOfMeasure ?? CurrentCertificate.Device.UnitOfMeasure; }
            set { _unitOfMeasure = value; }
        }

        /// <summary> Whether the entry control holds a valid focus. </summary>
        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
            }
        }

        /// <summary> The view's command that gives the focus back to the entry control. </summary>
        public ICommand ResetFocusCommand
        {
            get { return _resetFocusCommand; }
            set
            {
                _resetFocusCommand = value;
                RaisePropertyChanged(() => ResetFocusCommand);
            }
        }

        protected void ResetFocus()
        {
            if (ResetFocusCommand != null)
            {
                ResetFocusCommand.Execute(null);
            }
        }

        public override List<BaseValidatingViewModel> Children
        {
            get { return new List<BaseValidatingViewModel>(); }
        }

        /// <summary> The verification interval (e) at the test's load. </summary>
        public virtual double Verification
        {
            get { return _verification; }
            set
            {
                _verification = value;
                RaisePropertyChanged(() => Verification);
            }
        }

        /// <summary> The load as entered, before it is rounded to the verification interval. </summary>
        public double? LastLoad { get; set; }

        /// <summary> The device's range the entered load falls in. </summary>
        public Range ReadingRange { get; set; }

        /// <summary> The tolerance the spread of the readings (the range of results) is judged by. </summary>
        public double RangeOfResultTolerance { get; set; }

        /// <summary>
        /// Takes the verification interval of the range the entered load falls in (a multi-range
        /// device's load may lie in a range of coarser interval than its rounded value).
        /// </summary>
        protected void ResetVerificationTestLoad()
        {
            if (ReadingRange != null)
                Verification = CurrentCertificate.Device.GetVerification(ReadingRange);
        }

        /// <summary> Marks the screen failed; a screen whose failure skips other tests says which. </summary>
        public virtual void FailScreen()
        {
        }
    }
}
