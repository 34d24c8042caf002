/*
 * Holds the editable 450TOC system definition fields for a customer certificate screen and moves
 * them between the view and the certificate. On initialization a resumed certificate is loaded
 * from its saved system definition. Otherwise the values come from the certificate specification
 * when it applies, and the test date is set to the current time. When the parent view model saves,
 * the current field values are mapped into a newly created 450TOC definition and stored back on
 * the certificate. Each property setter raises a change notification only when the value actually
 * differs.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Processes;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using System;
using PRIRONOR.Certificates.Common.Models;
using ISFS.WPF.Core.DataModels;
using System.Linq.Expressions;
using PRIRONOR.Certificates.SSTR.Models.Specification;
using FluentValidation;

namespace NorreRo.SSTR.ViewModels.Customer
{
    public class SystemDefinition450TOCVM : SSTRBaseChildVM<CustomerVM>
    {
        #region Fields
        /// <summary>
        /// This field is used only in ParentSaved, to create the target object that the view
        /// model's values are mapped into.
        /// </summary>
        private readonly ICertificateDataFactory _certificateDataFactory;
        private DateTime? _dateOfTest;

        private string _tocSensorSerialNo;
        private string _comments;

        private string _controlFirmwareVersion;
        private string _commFirmwareVersion;
        private string _portableTOCAnalyzerID;
        private string _tocFirmwareVersion;
        private string _tocHardwareVersion;
        private string _dcsFirmwareVersion;
        private string _usbFirmwareVersion;
        #endregion

        /// <summary>
        /// All arguments except the data factory go to the base class; the factory is kept for
        /// building the definition on save.
        /// </summary>
        public SystemDefinition450TOCVM(ISSTRCertificate certificate, PRIRONOR.Certificates.Common.IoC.IProxy proxy, ICertificateNavigation navigation, PRIRONOR.Certificates.Common.Utils.ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, CustomerVM parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, parentVm)
        {
            _certificateDataFactory = certificateDataFactory;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // A resumed certificate is populated from its saved SystemDefinitionData, and
            // DateOfTest is left as that mapping sets it instead of being reset to now.
            if (CurrentCertificate.IsResumed)
            {
                _mapper.Map<SystemDefinitionBase, SystemDefinition450TOCVM>(CurrentCertificate.SystemDefinitionData, this);
            }
            else
            {
                if (CurrentCertificate.Specification.ShouldUse)
                {
                    // The specification is used only when ShouldUse is true and its definition is
                    // actually a 450TOC one; any other definition type is skipped and the fields
                    // keep their current values.
                    if (CurrentCertificate.Specification.SystemDefinition is SystemDefinition450TOC sys)
                    {
                        _mapper.Map<SystemDefinition450TOC, SystemDefinition450TOCVM>(sys, this);

                        // reset comments
                        Comments = null;
                    }
                }

                // This runs for every new certificate, whether or not the specification applied;
                // the Kind is forced to Unspecified so the value carries no local-time marker.
                DateOfTest = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
            }
        }

        protected override void ParentSaved(object sender, SavedEventArgs args)
        {
            base.ParentSaved(sender, args);

            // A new 450TOC definition is created on each save and filled from this view model's
            // current properties, and the mapped result replaces
            // CurrentCertificate.SystemDefinitionData.
            var sys = _certificateDataFactory.CreateSystemDefinitionFor450TOC();
            CurrentCertificate.SystemDefinitionData = _mapper.Map<SystemDefinition450TOCVM, SystemDefinition450TOC>(this, sys);
        }

        #region Properties
        /// <summary>
        /// The test date
        /// </summary>
        public DateTime? DateOfTest
        {
            get { return _dateOfTest; }
            set
            {
                // The equality check suppresses notifications when the same value is assigned
                // again; the other setters below follow the same pattern.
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
                    // The setter notifies CommentsLength so the computed counter is re-read
                    // whenever the text changes.
                    RaisePropertyChanged(() => CommentsLength);
                }
            }
        }

        public string CommentsLength
        {
            // Reports the current character count against 500: for example, 12 characters gives
            // "12/500", and null or empty comments give "0/500" without reading Length.
            get { return $"{(Comments.IsNotNullOrEmpty() ? Comments.Length : 0)}/500"; }
        }

        public string ControlFirmwareVersion
        {
            get { return _controlFirmwareVersion; }
            set
            {
                if (_controlFirmwareVersion != value)
                {
                    _controlFirmwareVersion = value;
                    RaisePropertyChanged(() => ControlFirmwareVersion);
                }
            }
        }

        public string CommFirmwareVersion
        {
            get { return _commFirmwareVersion; }
            set
            {
                if (_commFirmwareVersion != value)
                {
                    _commFirmwareVersion = value;
                    RaisePropertyChanged(() => CommFirmwareVersion);
                }
            }
        }

        public string PortableTOCAnalyzerID
        {
            get { return _portableTOCAnalyzerID; }
            set
            {
                if (_portableTOCAnalyzerID != value)
                {
                    _portableTOCAnalyzerID = value;
                    RaisePropertyChanged(() => PortableTOCAnalyzerID);
                }
            }
        }

        public string TOCFirmwareVersion
        {
            get { return _tocFirmwareVersion; }
            set
            {
                if (_tocFirmwareVersion != value)
                {
                    _tocFirmwareVersion = value;
                    RaisePropertyChanged(() => TOCFirmwareVersion);
                }
            }
        }

        public string TOCHardwareVersion
        {
            get { return _tocHardwareVersion; }
            set
            {
                if (_tocHardwareVersion != value)
                {
                    _tocHardwareVersion = value;
                    RaisePropertyChanged(() => TOCHardwareVersion);
                }
            }
        }

        public string DCSFirmwareVersion
        {
            get { return _dcsFirmwareVersion; }
            set
            {
                if (_dcsFirmwareVersion != value)
                {
                    _dcsFirmwareVersion = value;
                    RaisePropertyChanged(() => DCSFirmwareVersion);
                }
            }
        }

        public string USBFirmwareVersion
        {
            get { return _usbFirmwareVersion; }
            set
            {
                if (_usbFirmwareVersion != value)
                {
                    _usbFirmwareVersion = value;
                    RaisePropertyChanged(() => USBFirmwareVersion);
                }
            }
        }
        #endregion
    }
}
