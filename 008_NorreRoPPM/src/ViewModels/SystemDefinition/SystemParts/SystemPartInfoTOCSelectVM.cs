/*
 * Builds an editable system-definition part from a list of name/value parameter pairs, holding a
 * lot number, a manufacturing date and a choice from a configured option list. The constructor
 * turns "Value" pairs into options and preselects the one named by "DefaultValue". It also sets
 * IsEditingEnabled by matching the certificate customer's calibration type against the
 * "CalibrationType" pairs. When the parent saves, the part is mapped into a new model object and
 * added only if editing is enabled. The validator requires the lot number only while editing is
 * enabled, and requires the manufacturing date unless a section condition matches the selected
 * value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Castle.Core.Logging;
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.Helpers;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
using PRIRONOR.TypeMapping;


namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoTOCSelectVM : SystemPartInfoBaseVM
    {
        #region Constructor
        public SystemPartInfoTOCSelectVM(
            IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language,
            string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
            BaseVM<IPPMCertificate> parentVm, IEnumerable<(string, string)> parameters)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper,
                certificateDataFactory, parentVm)
        {
            Parameters = parameters;
            // Each pair named "Value", in any letter case, becomes an option labelled
            // Label_<value>. For example, ("Value","500ppb") gives an option with value 500ppb and
            // label key Label_500ppb. A null parameter list leaves both Values and Value null.
            Values = Parameters?.Where(x => string.Equals(x.Item1, "Value", StringComparison.OrdinalIgnoreCase))
                .Select(x => new OptionItem<string>(x.Item2, this, $"Label_{x.Item2}")).ToList();
            // The DefaultValue name is looked up case-sensitively. If no such pair exists, or no
            // option matches it, nothing is preselected.
            Value = Values?.FirstOrDefault(x => x.Value == GetParameterString("DefaultValue"));


            var availableCalibrations = Parameters?.Where(x => string.Equals(x.Item1, "CalibrationType", StringComparison.OrdinalIgnoreCase)).Select(x => x.Item2).ToList() ;
            // Editing is on in two cases: the customer has no calibration type and no
            // CalibrationType pairs are given, or the customer's type as text is among the listed
            // ones, ignoring case. A customer type with no listed types disables editing, and so
            // do listed types with no customer type.
            IsEditingEnabled = ((!certificate.Customer.CalibrationType.HasValue && ((availableCalibrations?.Count ?? 0) == 0)) ||
                                (certificate.Customer.CalibrationType.HasValue && (availableCalibrations?.Any(x => string.Equals(x, certificate.Customer.CalibrationType.ToString(), StringComparison.InvariantCultureIgnoreCase)) == true)));


        }
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            // A part with editing disabled writes nothing to the certificate on save.
            if (!IsEditingEnabled) return;
            switch (ParentVM)
            {
                case SystemDefinitionInformationVM _:
                    CurrentCertificate.SystemDefinition.Information.Add(_mapper.Map<SystemPartInfoTOCSelectVM, SystemPartInfoTOCSelect>(
                        this, _certificateDataFactory.CreateSystemPartInfoTocSelect()));
                    break;
                case SystemDefinitionInstrumentTypeVM _:
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(_mapper.Map<SystemPartInfoTOCSelectVM, SystemPartInfoTOCSelect>(
                        this, _certificateDataFactory.CreateSystemPartInfoTocSelect()));
                    break;
            }
        }
        #endregion
        #region Helper Methods
        private IEnumerable<(string, string)> Parameters { get; }

        private bool GetParameterBool(string name, bool defaultValue)
        {
            // bool.TryParse accepts only true or false text, in any letter case. A missing or
            // unparsable parameter yields defaultValue.
            return bool.TryParse(GetParameterString(name), out var boolValue) ? boolValue : defaultValue;
        }

        private string GetParameterString(string name, string defaultValue = null)
        {
            if (Parameters == null) return defaultValue;
            // Names are matched exactly and case-sensitively. When nothing matches, FirstOrDefault
            // yields a tuple with a null name, which fails the check below and returns
            // defaultValue.
            var item = Parameters.FirstOrDefault(x => x.Item1.Equals(name, StringComparison.Ordinal));
            return !string.Equals(item.Item1, name, StringComparison.OrdinalIgnoreCase) ? defaultValue : item.Item2;
        }
        #endregion

        #region Properties

        public bool ShowAnnotation => GetParameterBool("annotation", false);
        private string _lotNumber;
        private DateTime? _manufacturingDate;
        private OptionItem<string> _value;
        private IReadOnlyCollection<OptionItem<string>> _values;

        public string LotNumber
        {
            get => _lotNumber;
            set => Set(ref _lotNumber, value);
        }

        public DateTime? ManufacturingDate
        {
            get => _manufacturingDate;
            set => Set(ref _manufacturingDate, value);
        }
        public OptionItem<string> Value
        {
            get => _value;
            set
            {
                // ManufacturingDate is re-notified on every assignment, even an unchanged one. The
                // validator's rule for the date depends on the selected Value, so bindings on the
                // date need to be refreshed.
                Set(ref _value, value);
                RaisePropertyChanged(nameof(ManufacturingDate));
            }
        }

        public string ValueDescription
        {
            get
            {
                // The key is built from Value's string form. An unknown key gives an empty string
                // rather than a failed dictionary lookup.
                return !Translations.ContainsKey($"Label_{Value}") ? string.Empty : Translations[$"Label_{Value}"];
            }
        }


        public IReadOnlyCollection<OptionItem<string>> Values
        {
            get => _values;
            set => Set(ref _values, value);
        }
        #endregion
    }


    public class SystemPartInfoTOCSelectVMValidator : MiraCalBaseValidator<SystemPartInfoTOCSelectVM>
    {
        private static readonly SectionCondition[] LooseScreenParts = {
            new SectionCondition("TOCSolution", "500ppb", "2000ppb")
        };

        private static bool LooseScreenPartValidation(SystemPartInfoTOCSelectVM x)
        {
            // True means the manufacturing date is required. Editing must be enabled, and no
            // listed section condition may match this part's Section and selected value; that
            // value is null when nothing is selected.
            return x.IsEditingEnabled && !(LooseScreenParts.Any(p => p.IsConditionMet(x.Section, x.Value?.Value)));
        }
        public SystemPartInfoTOCSelectVMValidator()
        {

            // The When condition covers only NotEmpty, which comes before it. The 15-character
            // limit is therefore checked even for a disabled part, and a null lot number passes
            // that limit.
            RuleFor(x => x.LotNumber)
                .NotEmpty().When(x => x.IsEditingEnabled).WithMessage("RuleReq_LotNumber")
                .Length(0, 15).WithMessage("RuleMaxLen_LotNumber");
            RuleFor(x => x.ManufacturingDate)
                .NotEmpty().When(LooseScreenPartValidation).WithMessage("RuleReq_ManufacturingDate");
        }
    }
}
