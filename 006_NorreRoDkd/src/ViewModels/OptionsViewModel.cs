/*
 * Lets the user choose the certificate's document type before the certificate is completed.
 * InitializeViewModel asks the ARM service which of the "DKW" and "DKS" types exist to decide
 * which options are visible. It forces the sample option and locks the choice when the
 * certificate's start code is "DKS". Save writes the flags and the matching DocumentTypeCode back
 * to the certificate only while it is not completed, and ShouldDisplay hides the screen after
 * that.
 */
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using System;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.ArmService;
using CommonServiceLocator;

namespace NorreRo.Dkd.ViewModels
{
    public class OptionsViewModel : DkdBaseViewModel
    {
        /// <summary>
        /// Each field backs a bindable property whose setter raises a change notification on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        private bool _isOptionsEnabled;
        private bool _isCertificate;
        private bool _isSample;
        private bool _isWorksheet;
        private bool _isSampleVisible;
        private bool _isWorksheetVisible;

        public OptionsViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            InitializeConstructor(screenName);
        }

        public OptionsViewModel(IDkdCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName)
            : base(certificate, proxy, navigation, language, screenName)
        {
            InitializeConstructor(screenName);
        }

        /// <summary>
        /// Both constructors share this setup. The plain certificate option is selected by default
        /// until InitializeViewModel or the user changes it.
        /// </summary>
        void InitializeConstructor(string screenName)
        {
            Header = new DkdGenericHeaderViewModel(this, screenName);
            Footer = new DkdGenericFooterViewModel(this);

            IsCertificate = true;
        }

        protected override void Save()
        {
            // Once the certificate is completed, its document type is frozen and Save changes
            // nothing.
            if (!IsCompleted)
            {
                CurrentCertificate.IsSample = IsSample;
                CurrentCertificate.IsWorksheet = IsWorksheet;
                CurrentCertificate.StartedAsWorksheet = IsWorksheet;
                // Sample wins over worksheet: with both flags true the code is "DKS", and with
                // neither it is "DK". StartedAsWorksheet is overwritten with the current worksheet
                // choice on every save before completion.
                CurrentCertificate.DocumentTypeCode = IsSample ? "DKS" : IsWorksheet ? "DKW" : "DK";
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            IsOptionsEnabled = true;
            // The ARM service is resolved from the global service locator, not passed in. A null
            // document type result hides the matching option.
            IArmService armService = ServiceLocator.Current.GetInstance<IArmService>();
            IsWorksheetVisible = armService.GetServiceDocumentType("DKW") != null;
            IsSampleVisible = armService.GetServiceDocumentType("DKS") != null;

            // StartCode must be non-null here. It is compared to "DKS" ignoring case, so "dks"
            // also locks the options to sample.
            if (CurrentCertificate.StartCode.Equals("DKS", StringComparison.InvariantCultureIgnoreCase))
            {
                IsSample = true;
                IsOptionsEnabled = false;
            }
        }

        public bool IsOptionsEnabled
        {
            get { return _isOptionsEnabled; }
            set { _isOptionsEnabled = value; RaisePropertyChanged(() => IsOptionsEnabled); }
        }

        public override bool ShouldDisplay()
        {
            return !IsCompleted;
        }

        public bool IsCertificate
        {
            get { return _isCertificate; }
            set { _isCertificate = value; RaisePropertyChanged(() => IsCertificate); }
        }

        public bool IsSample
        {
            get { return _isSample; }
            set { _isSample = value; RaisePropertyChanged(() => IsSample); }
        }

        public bool IsWorksheet
        {
            get { return _isWorksheet; }
            set { _isWorksheet = value; RaisePropertyChanged(() => IsWorksheet); }
        }

        public bool IsSampleVisible
        {
            get { return _isSampleVisible; }
            set { _isSampleVisible = value; RaisePropertyChanged(() => IsSampleVisible); }
        }

        public bool IsWorksheetVisible
        {
            get { return _isWorksheetVisible; }
            set { _isWorksheetVisible = value; RaisePropertyChanged(() => IsWorksheetVisible); }
        }
    }
}
