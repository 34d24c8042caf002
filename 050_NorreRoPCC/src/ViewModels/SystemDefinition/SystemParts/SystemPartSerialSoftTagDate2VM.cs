/*
 * Holds the editable fields of a system part: part number, serial number, software version, tag
 * and two calibration dates. Each field raises a property-change notification when set. ToModel
 * turns the view model into its model object through the type mapper and the certificate data
 * factory that the base class holds. A validator in this file requires all six fields while the
 * base's Mandatory flag is true. It picks the tag's message key from the device model of the
 * current certificate.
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

    public class SystemPartSerialSoftTagDate2VM : SystemPartInfoBaseVM
    {
        /// <summary>
        /// Backing fields for the bound properties below. They are written through the setters, so
        /// a PropertyChanged event goes with each change.
        /// </summary>
        private string _PartNumber;

        private string _SerialNumber;

        private string _SoftwareVersion;

        private string _Tag;

        /// <summary>
        /// These are nullable, so a date that has not been entered stays null. The validator's
        /// NotEmpty rule counts null, and the default DateTime, as missing.
        /// </summary>
        private DateTime? _LastCalibrated;

        private DateTime? _CalibrationDue;

        /// <summary>Initializes a new instance of the <see cref="SystemPartSerialSoftTagDate2VM"/> class. 
        /// Thank this is available for Automapper to use</summary>
        protected SystemPartSerialSoftTagDate2VM()
        {
        }

        /// <summary>
        /// Hands every dependency unchanged to the base class. The mapper and factory that ToModel
        /// uses come from there.
        /// </summary>
        public SystemPartSerialSoftTagDate2VM(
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
        /// Asks the certificate data factory for a new SystemPartSerialSoftTagDate2, gives it and
        /// this instance to the mapper, and returns the mapper's result typed as object.
        /// </summary>
        public override object ToModel()
        {
            return _mapper.Map < SystemPartSerialSoftTagDate2VM, SystemPartSerialSoftTagDate2 >(
                       this,
                       _certificateDataFactory.CreateSystemPartSerialSoftTagDate2());
        }

        public string PartNumber
        {
            get
            {
                return _PartNumber;
            }

            set
            {
                // The static Equals compares two strings by their text. Assigning the same text
                // again, or null over null, raises no event.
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

            // This setter has no equality check, unlike the string setters. Every assignment
            // raises PropertyChanged, even when the date is the same.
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
    /// Each rule here runs only while Mandatory is true; if it is false, nothing is reported.
    /// NotEmpty fails on a null, empty or whitespace-only string, and on a null or default date.
    /// </summary>
    public class SystemPartSerialSoftTagDate2VMValidator : MiraCalBaseValidator<SystemPartSerialSoftTagDate2VM>
    {
        public SystemPartSerialSoftTagDate2VMValidator()
        {
            RuleFor(x => x.PartNumber).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_PartNumber");

            RuleFor(x => x.SerialNumber).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_SerialNumber");

            RuleFor(x => x.SoftwareVersion).NotEmpty()
                .When(vm => vm.Mandatory)
                .WithMessage("RuleReq_SoftwareVersion");

            // The message key comes from the device model, upper-cased. A model containing TOC
            // gives RuleReq_Tag. Otherwise, one containing UNICOND gives RuleReq_Tag3, and
            // anything else gives RuleReq_Tag2. For example, "UniCond 2" becomes "UNICOND 2" and
            // yields RuleReq_Tag3. "Toc-UniCond" yields RuleReq_Tag, because TOC is tested first.
            // The result fills the {0} in the format.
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
