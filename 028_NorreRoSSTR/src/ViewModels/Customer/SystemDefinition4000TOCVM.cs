/*
 * Backs a customer screen that records the system definition of a 4000TOC certificate, as a child
 * of CustomerVM. InitializeViewModel fills the properties from the certificate: from its saved
 * SystemDefinitionData when the certificate is resumed, otherwise from its specification when that
 * applies and holds a SystemDefinition4000TOC. When the parent saves, ParentSaved maps the
 * properties back onto a new data object and stores it on the certificate. Each property setter
 * stores a value and raises a notification only when the value changes.
 */
namespace NorreRo.SSTR.ViewModels.Customer
{
    using NorreRo.Core;
    using NorreRo.Core.Processes;
    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.SSTR.Models;
    using PRIRONOR.Certificates.SSTR.Models.Factories;
    using PRIRONOR.TypeMapping;
    using System;

    public class SystemDefinition4000TOCVM : SSTRBaseChildVM<CustomerVM>
    {
        #region Fields

        /// <summary>
        /// Supplies the empty SystemDefinition4000TOC object that ParentSaved fills on each save.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;
        private DateTime? _dateOfTest;
        private string _tocSensorSerialNo;
        private string _comments;
        private string _m300TOCModelNo;
        private string _m300TOCSerialNo;
        private string _firmwareVersion;
        private string _softwareVersion;
        private string _m300TOCMasterVersion;
        private string _m300TOCCommVersion;
        #endregion Fields

        #region Constructors

        public SystemDefinition4000TOCVM(
            ISSTRCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory,
            CustomerVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, parentVm)
        {
            _certificateDataFactory = certificateDataFactory;
        }

        #endregion Constructors

        #region Public Methods

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Default test date. In the resumed branch it stays only if the mapped data does not
            // set DateOfTest, because that branch returns before the later assignment.
            DateOfTest = DateTime.Now;

            // A resumed certificate takes precedence over its specification. Its stored data is
            // mapped as-is and the method exits early.
            if (CurrentCertificate.IsResumed)
            {
                _mapper.Map(CurrentCertificate.SystemDefinitionData, this);
                return;
            }
            else if (CurrentCertificate.Specification.ShouldUse)
            {
                // The 'as' cast yields null when the specification holds another kind of system
                // definition, so nothing is mapped from it.
                var systemDefinition =
                   CurrentCertificate.Specification.SystemDefinition as SystemDefinition4000TOC;
                if (systemDefinition != null)
                {
                    _mapper.Map(systemDefinition, this);
                    // Clears any comment copied from the specification, so the comment box starts
                    // empty.
                    Comments = null;
                }
            }

            // Runs on every path except the resumed one, so a date mapped from the specification
            // is replaced by the current time. Its kind is Unspecified rather than Local.
            DateOfTest = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
        }

        #endregion Public Methods

        #region Event Handlers

        /// <summary>
        /// Base handling runs first. The certificate's SystemDefinitionData is then replaced on
        /// every save, not updated in place.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs args)
        {
            base.ParentSaved(sender, args);

            var systemDefinitionData = _certificateDataFactory.CreateSystemDefinitionFor4000TOC();
            // The mapper copies this view model's properties onto the fresh object from the
            // factory, and the result becomes the certificate's data.
            CurrentCertificate.SystemDefinitionData =
                _mapper.Map<SystemDefinition4000TOCVM, SystemDefinition4000TOC>(this, systemDefinitionData);
        }

        #endregion Event Handlers

        #region Properties

        public DateTime? DateOfTest
        {
            get { return _dateOfTest; }
            set
            {
                // The != comparison on DateTime? compares ticks and ignores Kind. A value that
                // differs only in Kind is therefore not stored and raises nothing.
                if (_dateOfTest != value)
                {
                    _dateOfTest = value;
                    RaisePropertyChanged(() => DateOfTest);
                }
            }
        }

        public string TOCSensorSerialNo
        {
            get { return _tocSensorSerialNo; }
            set
            {
                if (_tocSensorSerialNo != value)
                {
                    _tocSensorSerialNo = value;
                    RaisePropertyChanged(() => TOCSensorSerialNo);
                }
            }
        }

        public string Comments
        {
            get { return _comments; }
            set
            {
                if (_comments != value)
                {
                    _comments = value;
                    // The notification is for CommentsLength, so the character counter refreshes
                    // as the text changes.
                    RaisePropertyChanged(() => CommentsLength);
                }
            }
        }

        /// <summary>
        /// Counter text for the comment box, with 500 as a fixed limit. For example, "abc" gives
        /// "3/500", and a null or empty comment gives "0/500", so the text is still built when
        /// Comments is null.
        /// </summary>
        public string CommentsLength => $"{(Comments.IsNotNullOrEmpty() ? Comments.Length : 0)}/{500}";

        public string M300TOCModelNo
        {
            get { return _m300TOCModelNo; }
            set
            {
                if (_m300TOCModelNo != value)
                {
                    _m300TOCModelNo = value;
                    RaisePropertyChanged(() => M300TOCModelNo);
                }
            }
        }

        public string M300TOCSerialNo
        {
            get { return _m300TOCSerialNo; }
            set
            {
                if (_m300TOCSerialNo != value)
                {
                    _m300TOCSerialNo = value;
                    RaisePropertyChanged(() => M300TOCSerialNo);
                }
            }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set
            {
                if (_firmwareVersion != value)
                {
                    _firmwareVersion = value;
                    RaisePropertyChanged(() => FirmwareVersion);
                }
            }
        }

        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set
            {
                if (_softwareVersion != value)
                {
                    _softwareVersion = value;
                    RaisePropertyChanged(() => SoftwareVersion);
                }
            }
        }

        public string M300TOCMasterVersion
        {
            get { return _m300TOCMasterVersion; }
            set
            {
                if (_m300TOCMasterVersion != value)
                {
                    _m300TOCMasterVersion = value;
                    RaisePropertyChanged(() => M300TOCMasterVersion);
                }
            }
        }

        public string M300TOCCommVersion
        {
            get { return _m300TOCCommVersion; }
            set
            {
                if (_m300TOCCommVersion != value)
                {
                    _m300TOCCommVersion = value;
                    RaisePropertyChanged(() => M300TOCCommVersion);
                }
            }
        }
        #endregion Properties
    }
}
