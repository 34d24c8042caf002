/*
 * Holds the tare accuracy part of the other-tests screen for one range. It creates a manual-tare
 * and a preset-tare TareViewModel and starts preset tare with NaChecked set. Initialization,
 * translation updates and disposal are passed on to both children, and their messages are merged
 * into this item's child messages. Screen type and applied weight limits are read from the parent
 * OtherTestsViewModel. Verification is taken from the certificate's device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.FLV.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.FLV.Specification;

namespace NorreRo.FLV.ViewModels
{
    public class OtherTestsAccuracy : FLVBaseViewModel
    {
        private double _verification;

        /// <summary>
        /// The range argument is used only to build the two tare children, and orderId is stored as
        /// given.
        /// </summary>
        public OtherTestsAccuracy(OtherTestsViewModel parentViewModel, PRIRONOR.Certificates.Common.Models.Range range,
            int orderId) : base(parentViewModel.CurrentCertificate, parentViewModel.ScreenName)
        {
            ParentViewModel = parentViewModel;
            OrderId = orderId;

            ManualTare = new TareViewModel(this, range, TareType.Manual);
            PresetTare = new TareViewModel(this, range, TareType.Preset);
            // Only preset tare starts marked N/A; manual tare keeps its default.
            PresetTare.NaChecked = true;

            AddIsValidListener(ParentViewModel);

            var device = CurrentCertificate.Device;
            // Read once, at construction, so later device changes are not seen unless Verification
            // is set again.
            Verification = device.GetVerification();
        }

        public OtherTestsViewModel ParentViewModel { get; }

        public int OrderId { get; }

        public override FLVScreen ScreenType
        {
            get { return ParentViewModel.ScreenType; }
        }

        public TareViewModel ManualTare { get; }
        public TareViewModel PresetTare { get; }

        /// <summary>
        /// These limits are read from the parent on each access, not copied.
        /// </summary>
        public double WeightAppliedMax => ParentViewModel.WeightAppliedMax;

        public double WeightAppliedMin => ParentViewModel.WeightAppliedMin;

        public bool IsTestFailed
        {
            get
            {
                // The test counts as failed if either tare result is Failed.
                return ManualTare.Result == IndicationResult.Failed || PresetTare.Result == IndicationResult.Failed;
            }
        }

        public override void InitializeViewModel()
        {
            // Base initialization runs first, then manual tare, then preset tare.
            base.InitializeViewModel();
            ManualTare.InitializeViewModel();
            PresetTare.InitializeViewModel();
        }

        public override void UpdateParentErrors()
        {
            RaisePropertyChanged(() => Messages);
        }

        public override void UpdateParentMessages()
        {
            RaisePropertyChanged(() => Messages);
        }

        public override void UpdateTranslations(bool initialLoad = false)
        {
            base.UpdateTranslations(initialLoad);
            // The ?. calls skip a tare child that has not been assigned yet.
            ManualTare?.UpdateTranslations(initialLoad);
            PresetTare?.UpdateTranslations(initialLoad);
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Manual tare messages come first, followed by preset tare messages.
            return ManualTare.Messages.Concat(PresetTare.Messages);
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            // The children are disposed only on an explicit Dispose call, not on a finalizer path.
            if (!isDisposing)
            {
                return;
            }
            ManualTare.Dispose();
            PresetTare.Dispose();
        }

        /// <summary>
        /// Recomputed from the current Verification on every read.
        /// </summary>
        public string VerificationFormatString => Verification.GetFormatString();

        public double Verification
        {
            get { return _verification; }
            set
            {
                _verification = value;
                RaisePropertyChanged(() => Verification);
                RaisePropertyChanged(() => Verification);
                RaisePropertyChanged(() => Verification);
                // VerificationFormatString depends on Verification, so its change is raised too.
                RaisePropertyChanged(() => VerificationFormatString);
            }
        }

    }
}
