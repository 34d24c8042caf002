/*
 * Holds the editable fields of a system part that adds a model name to the part number, serial
 * number, software version, tag and calibration dates. Each property raises a change notification
 * when set, and ToModel maps the view model onto a new model object. The validator in this file
 * covers all seven fields whenever the part is Mandatory, so the model name is required for every
 * mandatory part of this kind. Its tag message depends on the device model of the current
 * certificate.
 */
namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    using System;
    using FluentValidation;
    using ISFS.WPF.Core.DataModels;

    using NorreRo.Core;
    using NorreRo.Core.Common;
    using NorreRo.Core.Processes;
    using NorreRo.Core.ViewModels;

    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.PCC.Contracts;
    using PRIRONOR.Certificates.PCC.Factories;
    using PRIRONOR.Certificates.PCC.Models;
    using PRIRONOR.Certificates.PCC.Models.SystemPart;
    using PRIRONOR.TypeMapping;

    public class SystemPartSoftTagDate2VM : SystemPartInfoBaseVM
    {
        /// <summary>
        /// Backing fields, each assigned inside its matching setter so that bindings get a
        /// PropertyChanged event.
        /// </summary>
        private string _Model;

        private string _PartNumber;

        private string _SerialNumber;

        private string _SoftwareVersion;

        private string _Tag;

        /// <summary>
        /// A null date means nothing has been entered yet. The validator reports a null date as
        /// empty when the part is mandatory.
        /// </summary>
        private DateTime? _LastCalibrated;
        private DateTime? _CalibrationDue;

        /// <summary>Initializes a new instance of the <see cref="SystemPartSoftTagDate2VM"/> class. 
        /// Thank this is available for Automapper to use</summary>
        protected SystemPartSoftTagDate2VM()
        {
        }

        /// <summary>
        /// Does no work of its own. It gives every dependency to the base class, which supplies
        /// _mapper and _certificateDataFactory to ToModel.
        /// </summary>
        public SystemPartSoftTagDate2VM(
            IPCCCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            ICertificateDataFactory certificateDataFactory,
            BaseVM<IPCCCertificate> parentVm)
            : base(
            certificate,
            proxy,
            navigation,
            language,
            screenName,
            dateTimeFormatProvider,
            mapper,
            certificateDataFactory,
            parentVm)
        {
        }

        /// <summary>
        /// Creates a blank SystemPartSoftTagDate2 through the factory, and passes it with this view
        /// model to the mapper. The caller receives whatever the mapper returns, typed as object.
        /// </summary>
        public override object ToModel()
        {
            return _mapper.Map < SystemPartSoftTagDate2VM, SystemPartSoftTagDate2 >(
                       this,
                       _certificateDataFactory.CreateSystemPartSoftTagDate2());
        }

        public string Model
        {
            get
            {
                return _Model;
            }

            set
            {
                // Setting the same text again is ignored, because Equals compares strings by
                // value. So is setting null while the field is already null. No event fires in
                // either case.
                if (!Equals(value, _Model))
                {
                    _Model = value;
                    RaisePropertyChanged("Model");
                }
            }
        }

        public string PartNumber
        {
            get
            {
                return _PartNumber;
            }

            set
            {
                if (!Equals(value, _PartNumber))
                {
                    _PartNumber = value;
                    RaisePropertyChanged("PartNumber");
                }
            }
        }

        public string SerialNumber
        {
            get
            {
                return _SerialNumber;
            }

            set
            {
                if (!Equals(value, _SerialNumber))
                {
                    _SerialNumber = value;
                    RaisePropertyChanged("SerialNumber");
                }
            }
        }

        public string SoftwareVersion
        {
            get
            {
                return _SoftwareVersion;
            }

            set
            {
                if (!Equals(value, _SoftwareVersion))
                {
                    _SoftwareVersion = value;
                    RaisePropertyChanged("SoftwareVersion");
                }
            }
        }

        public string Tag
        {
            get
            {
                return _Tag;
            }

            set
            {
                if (!Equals(value, _Tag))
                {
                    _Tag = value;
                    RaisePropertyChanged("Tag");
                }
            }
        }

        public DateTime? LastCalibrated
        {
            get
            {
                return _LastCalibrated;
            }

            // No change check here. Each assignment, even with an equal date, raises
            // PropertyChanged.
            set
            {
                _LastCalibrated = value;
                RaisePropertyChanged("LastCalibrated");
            }
        }

        public DateTime? CalibrationDue
        {
            get
            {
                return _CalibrationDue;
            }

            set
            {
                _CalibrationDue = value;
                RaisePropertyChanged("CalibrationDue");
            }
        }
    }

    /// <summary>
    /// None of these rules applies when Mandatory is false. When it is true, a string fails if it
    /// is null, empty or only whitespace, and a date fails if it is null or the default DateTime.
    /// </summary>
    public class SystemPartSoftTagDate2VMValidator : MiraCalBaseValidator<SystemPartSoftTagDate2VM>
    {
        public SystemPartSoftTagDate2VMValidator()
        {
            // The model name is needed for every mandatory part of this type. Whether this rule
            // runs depends on nothing but Mandatory.
            RuleFor(x => x.Model).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_Model");

            RuleFor(x => x.PartNumber).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_PartNumber");

            RuleFor(x => x.SerialNumber).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_SerialNumber");

            RuleFor(x => x.SoftwareVersion).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_SoftwareVersion");

            // The key is chosen from the current certificate's device model, compared in upper
            // case. TOC anywhere gives RuleReq_Tag, then UNICOND gives RuleReq_Tag3, and any other
            // model gives RuleReq_Tag2. For example, "tocmeter" becomes "TOCMETER" and takes
            // RuleReq_Tag, while "Flow 9" takes RuleReq_Tag2. The chosen key fills the {0} in the
            // message format.
            RuleFor(x => x.Tag).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage(
                    "{0}",
                    vm => vm.CurrentCertificate.Device.Model.ToUpperInvariant().Contains("TOC")
                              ? "RuleReq_Tag"
                              : vm.CurrentCertificate.Device.Model.ToUpperInvariant().Contains("UNICOND") ? "RuleReq_Tag3" : "RuleReq_Tag2");

            RuleFor(x => x.LastCalibrated).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_LastCalibrated");

            RuleFor(x => x.CalibrationDue).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_CalibrationDue");
        }
    }
}
