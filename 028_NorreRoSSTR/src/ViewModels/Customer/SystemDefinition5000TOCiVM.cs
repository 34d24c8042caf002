/*
 * Holds a certificate's system-definition fields for the 5000TOCi case as a bindable child view
 * model of CustomerVM. On initialization it fills itself either from data already stored on the
 * certificate or from the specification default. When the parent is saved, it copies its fields
 * back onto a new model object through the type mapper. Every property setter raises change
 * notification only when the value actually differs, so bound views stay in step without redundant
 * updates.
 */
using System;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core;
using PRIRONOR.TypeMapping;
using NorreRo.Core.Processes;
using ISFS.WPF.Core.DataModels;

namespace NorreRo.SSTR.ViewModels.Customer
{
    public class SystemDefinition5000TOCiVM : SSTRBaseChildVM<CustomerVM>
    {
        /// <summary>
        /// Used only in ParentSaved to obtain the fresh model object that the mapper fills.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;

        /// <summary>
        /// Passes every dependency except the data factory to the base class; this type keeps the
        /// factory for saving.
        /// </summary>
        public SystemDefinition5000TOCiVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, CustomerVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, parentVm)
        {
            _certificateDataFactory = certificateDataFactory;
        }

        /// <summary>
        /// Calls the base first, then picks a source. A resumed certificate reloads its saved data;
        /// otherwise the specification defaults are applied and the test date is reset to the
        /// current local time.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // For a resumed certificate nothing else runs, so DateOfTest keeps whatever value the
            // saved data mapped in.
            if (CurrentCertificate.IsResumed)
            {
                _mapper.Map<SystemDefinitionBase, SystemDefinition5000TOCiVM>(CurrentCertificate.SystemDefinitionData, this);
            }
            else
            {
                //Load default specification data.
                if (CurrentCertificate.Specification.ShouldUse)
                {
                    // The as cast yields null when the specification's system definition is of
                    // another type, and in that case no defaults are mapped.
                    var sysDef5000TOCi = CurrentCertificate.Specification.SystemDefinition as SystemDefinition5000TOCi;

                    if (sysDef5000TOCi != null)
                    {
                        _mapper.Map<SystemDefinition5000TOCi, SystemDefinition5000TOCiVM>(sysDef5000TOCi, this);
                        // Comments copied from the specification are cleared so they do not carry
                        // into a new certificate; setting it also refreshes CommentsLength.
                        Comments = null;
                    }
                }

                //DateOfTest defaults to NOW.
                DateOfTest = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
            }
        }

        /// <summary>
        /// Runs after the parent has saved. The base handler goes first, then the fields are mapped
        /// onto a blank object from the factory, and that result replaces the certificate's
        /// SystemDefinitionData rather than being merged into it.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs args)
        {
            base.ParentSaved(sender, args);

            var sysDef = _certificateDataFactory.CreateSystemDefinitionFor5000TOCi();
            CurrentCertificate.SystemDefinitionData = _mapper.Map<SystemDefinition5000TOCiVM, SystemDefinition5000TOCi>(this, sysDef);
        }

        private DateTime? _dateOfTest;
        public DateTime? DateOfTest
        {
            get { return _dateOfTest; }
            set
            {
                // Comparison on the nullable date is lifted, so null to null raises nothing while
                // null to a date does.
                if (_dateOfTest != value)
                {
                    _dateOfTest = value;
                    RaisePropertyChanged(() => DateOfTest);
                }
            }
        }

        private string _tocSensorSerialNo;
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

        private string _comments;
        public string Comments
        {
            get { return _comments; }
            set
            {
                if (_comments != value)
                {
                    _comments = value;
                    RaisePropertyChanged(() => Comments);
                    // CommentsLength has no setter of its own, so it is announced here whenever
                    // Comments changes.
                    RaisePropertyChanged(() => CommentsLength);
                }
            }
        }

        /// <summary>
        /// Builds a counter text from the comment length and a fixed 500. A 42-character comment
        /// gives "42/500"; when IsNotNullOrEmpty does not pass, the count shown is 0, giving
        /// "0/500".
        /// </summary>
        public string CommentsLength
        {
            get { return String.Format("{0}/{1}", Comments.IsNotNullOrEmpty() ? Comments.Length : 0, 500); }
        }

        private string _tocSensorPartNo;
        public string TOCSensorPartNo
        {
            get { return _tocSensorPartNo; }
            set
            {
                if (_tocSensorPartNo != value)
                {
                    _tocSensorPartNo = value;
                    RaisePropertyChanged(() => TOCSensorPartNo);
                }
            }
        }

        private string _tocSensorSoftwareVersion;
        public string TOCSensorSoftwareVersion
        {
            get { return _tocSensorSoftwareVersion; }
            set
            {
                if (_tocSensorSoftwareVersion != value)
                {
                    _tocSensorSoftwareVersion = value;
                    RaisePropertyChanged(() => TOCSensorSoftwareVersion);
                }
            }
        }

        private string _tocSensorHardwareVersion;
        public string TOCSensorHardwareVersion
        {
            get { return _tocSensorHardwareVersion; }
            set
            {
                if (_tocSensorHardwareVersion != value)
                {
                    _tocSensorHardwareVersion = value;
                    RaisePropertyChanged(() => TOCSensorHardwareVersion);
                }
            }
        }

        private string _tocSensorID;
        public string TOCSensorID
        {
            get { return _tocSensorID; }
            set
            {
                if (_tocSensorID != value)
                {
                    _tocSensorID = value;
                    RaisePropertyChanged(() => TOCSensorID);
                }
            }
        }

        /// <summary>
        /// The transmitter fields, like the TOC sensor part, version and ID fields above, are plain
        /// notifying properties with no logic beyond the change check.
        /// </summary>
        private string _transmitterSerialNo;
        public string TransmitterSerialNo
        {
            get { return _transmitterSerialNo; }
            set
            {
                if (_transmitterSerialNo != value)
                {
                    _transmitterSerialNo = value;
                    RaisePropertyChanged(() => TransmitterSerialNo);
                }
            }
        }

        private string _transmitterPartNo;
        public string TransmitterPartNo
        {
            get { return _transmitterPartNo; }
            set
            {
                if (_transmitterPartNo != value)
                {
                    _transmitterPartNo = value;
                    RaisePropertyChanged(() => TransmitterPartNo);
                }
            }
        }

        private string _transmitterSoftwareVersion;
        public string TransmitterSoftwareVersion
        {
            get { return _transmitterSoftwareVersion; }
            set
            {
                if (_transmitterSoftwareVersion != value)
                {
                    _transmitterSoftwareVersion = value;
                    RaisePropertyChanged(() => TransmitterSoftwareVersion);
                }
            }
        }

        private string _transmitterHardwareVersion;
        public string TransmitterHardwareVersion
        {
            get { return _transmitterHardwareVersion; }
            set
            {
                if (_transmitterHardwareVersion != value)
                {
                    _transmitterHardwareVersion = value;
                    RaisePropertyChanged(() => TransmitterHardwareVersion);
                }
            }
        }
    }
}
