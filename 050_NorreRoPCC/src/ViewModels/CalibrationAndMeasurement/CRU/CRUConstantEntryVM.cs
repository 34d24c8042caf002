/*
 * Holds one CRU constant, a slope multiplier and an offset adder tagged as cell or temperature,
 * together with its validation and a factory. The validator requires both numbers and picks its
 * message key from the type. The view model raises change notifications for edits and converts to
 * and from the stored CRUConstantEntry. The factory supplies the shared services, so callers only
 * pass the certificate, the parent and the type.
 */
using FluentValidation;
using System;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU
{
    public class CRUConstantEntryValidation : Core.Common.MiraCalBaseValidator<CRUConstantEntryVM>
    {
        public CRUConstantEntryValidation()
        {
            // The message argument is a key chosen by Type: Cell gives the Cell keys, and any
            // other type gives the Temp keys.
            this.RuleFor(x => x.SlopeMultiplier)
                .Must((vm, val) => val.HasValue)
                .WithMessage("{0}", vm => vm.Type == CRUConstantType.Cell ? "Req_CellSlopeMultiplier" : "Req_TempSlopeMultiplier");

            this.RuleFor(x => x.OffsetAdder)
                .Must((vm, val) => val.HasValue)
                .WithMessage("{0}", vm => vm.Type == CRUConstantType.Cell ? "Req_CellOffsetAdder" : "Req_TempOffsetAdder");
        }
    }

    public class CRUConstantEntryVM : Core.ViewModels.BaseChildVM<IPCCCertificate, CRUCalibrationVM>
    {
        #region Constructor
        public CRUConstantEntryVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
            ILanguageInstance language, string screenName, Core.Processes.IDateTimeFormatProvider dateTimeFormatProvider, CRUCalibrationVM parentVm, CRUConstantType constantType)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            // Type is fixed at construction and decides both the display name and which validation
            // keys are used.
            Type = constantType;
        }
        #endregion

        #region Properties

        public CRUConstantType Type { get; }

        /// <summary>
        /// Computed from the current translations, so it has no backing field and must be
        /// re-announced when they change.
        /// </summary>
        public string DisplayName => Type == CRUConstantType.Cell ? Translations["CellConstant"] : Translations["TempConstant"]; 

        #region Public

        private decimal? _slopeMultiplier;
        public decimal? SlopeMultiplier
        {
            get { return _slopeMultiplier; }
            set
            {
                if(_slopeMultiplier == value)
                    return;

                _slopeMultiplier = value;
                RaisePropertyChanged(() => SlopeMultiplier);
            }
        }

        private decimal? _offsetAdder;
        public decimal? OffsetAdder
        {
            get { return _offsetAdder; }
            set
            {
                if (_offsetAdder == value)
                    return;

                _offsetAdder = value;
                RaisePropertyChanged(() => OffsetAdder);
            }
        }
        #endregion
        #endregion

        #region Methods 
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            // Without this, a language switch would leave the bound display name in the old
            // language.
            RaisePropertyChanged(() => DisplayName);
        }

        public CRUConstantEntry CreateConstantEntry()
        {
            // Each value is wrapped as the Actual part of a DecimalNumberDisplay, so a null value
            // is stored as a null Actual. The type is saved so the entry records which constant it
            // was.
            return new CRUConstantEntry
            {
                OffsetAdder = new DecimalNumberDisplay{Actual = OffsetAdder},
                SlopeMultiplier = new DecimalNumberDisplay { Actual = SlopeMultiplier},
                ConstType = Type
            };
        }

        public void ReadConstantEntry(CRUConstantEntry constantEntry)
        {
            //Don't worry if null, nothing to set anyway
            if (constantEntry == null) return;

            // Reads back through the explicit conversion from DecimalNumberDisplay to decimal?,
            // the reverse of the wrapping in CreateConstantEntry.
            OffsetAdder = (decimal?)constantEntry.OffsetAdder;
            SlopeMultiplier = (decimal?)constantEntry.SlopeMultiplier;
        }
        #endregion
    }

    public class CRUConstantEntryFactory : ICRUConstantEntryFactory
    {
        /// <summary>
        /// Services are captured once and shared by every entry this factory creates.
        /// </summary>
        readonly IProxy _proxy;
        readonly ICertificateNavigation _certificateNavigation;
        readonly ILanguageInstance _languageInstance;
        readonly Core.Processes.IDateTimeFormatProvider _dateTimeFormatProvider;

        public CRUConstantEntryFactory(IProxy proxy, ICertificateNavigation certificateNavigation, 
            ILanguageInstance languageInstance, Core.Processes.IDateTimeFormatProvider dateTimeFormatProvider)
        {
            _proxy = proxy;
            _certificateNavigation = certificateNavigation;
            _languageInstance = languageInstance;
            _dateTimeFormatProvider = dateTimeFormatProvider;
        }

        public CRUConstantEntryVM CreateEntry(IPCCCertificate certificate, CRUCalibrationVM parentVm, CRUConstantType constantType)
        {
            // The screen name is always passed as null.
            return new CRUConstantEntryVM(certificate, _proxy, _certificateNavigation, _languageInstance, null, _dateTimeFormatProvider, parentVm, constantType);
        }
    }
}
