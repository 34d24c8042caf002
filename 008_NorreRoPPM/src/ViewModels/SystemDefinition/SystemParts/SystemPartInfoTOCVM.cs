/*
 * Holds a lot number and manufacturing date for one system part, and writes them into the current
 * certificate when its parent saves. The constructor stores the name/value parameters and sets
 * IsEditingEnabled once. It does this by matching the customer's calibration type against the
 * parameters named CalibrationType. ParentSaved only acts when that flag is on: it maps this view
 * model onto a new factory-made model object and appends it to the list chosen by the parent's
 * type. ShowAnnotation reads the same parameters through GetParameterBool and GetParameterString.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartInfoTOCVM : SystemPartInfoBaseVM
    {
        private string _lotNumber;
        private DateTime? _manufacturingDate;

        public SystemPartInfoTOCVM(
          IPPMCertificate certificate,
          IProxy proxy,
          ICertificateNavigation navigation,
          ILanguageInstance language,
          string screenName,
          IDateTimeFormatProvider dateTimeFormatProvider,
          ITypeMapper mapper,
          ICertificateDataFactory certificateDataFactory,
          BaseVM<IPPMCertificate> parentVm, IEnumerable<(string Name, string Value)> parameters)
          : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
            Parameters = parameters;

            // Gathers the values of all parameters named CalibrationType, ignoring case. A null
            // parameter list yields an empty list, so the count below never throws.
            var calibrationTypes = Parameters?.Where(x => string.Equals(x.Name, "CalibrationType", StringComparison.OrdinalIgnoreCase)).Select(x => x.Value).ToList() ?? new List<string>();

            // Editing is on when neither side names a calibration type, or when the customer's
            // type matches any listed value ignoring case. Example: customer type A with values
            // [A, B] enables it, no customer type with [A] disables it, and customer type A with
            // no values disables it.
            IsEditingEnabled = !certificate.Customer.CalibrationType.HasValue && calibrationTypes.Count == 0
                               || (certificate.Customer.CalibrationType.HasValue && calibrationTypes.Any(x => string.Equals(x, certificate.Customer.CalibrationType.ToString(), StringComparison.InvariantCultureIgnoreCase)));
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
        {
            // A disabled instance adds nothing to the certificate on save.
            if (!IsEditingEnabled)
            {
                return;
            }

            // A parent of any other type leaves the certificate unchanged.
            switch (ParentVM)
            {
                case SystemDefinitionInformationVM _:
                    // The factory supplies an empty target and the mapper copies this view model's
                    // values into it before it is appended.
                    CurrentCertificate.SystemDefinition.Information.Add(_mapper.Map<SystemPartInfoTOCVM, SystemPartInfoTOC>(this, _certificateDataFactory.CreateSystemPartInfoToc()));
                    break;
                case SystemDefinitionInstrumentTypeVM _:
                    CurrentCertificate.SystemDefinition.InstrumentType.Add(_mapper.Map<SystemPartInfoTOCVM, SystemPartInfoTOC>(this, _certificateDataFactory.CreateSystemPartInfoToc()));
                    break;
            }
        }
        private IEnumerable<(string Name, string Value)> Parameters { get; }

        /// <summary>
        /// Falls back to defaultValue when the parameter is missing or its text is not a bool that
        /// bool.TryParse accepts, such as "true" or "False".
        /// </summary>
        private bool GetParameterBool(string name, bool defaultValue)
        {
            var inputValue = GetParameterString(name);
            if (!bool.TryParse(inputValue, out var ret))
            {
                return defaultValue;
            }

            return ret;
        }
        private string GetParameterString(string name, string defaultValue = null)
        {
            if (Parameters == null)
            {
                return defaultValue;
            }

            // Matches the name exactly, case included. When nothing matches, FirstOrDefault
            // returns the default tuple whose Name is null, and the next check catches that.
            var value = Parameters.FirstOrDefault(x => x.Name.Equals(name, StringComparison.Ordinal));

            if (!string.Equals(value.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return defaultValue;
            }

            return value.Value;
        }
        /// <summary>
        /// Reads the parameter named exactly "annotation": ("annotation", "True") gives true, while
        /// an absent or unparsable value gives false.
        /// </summary>
        public bool ShowAnnotation => GetParameterBool("annotation", false);

        public string LotNumber
        {
            get => _lotNumber;
            set
            {
                // An unchanged value returns early, so bindings get no redundant PropertyChanged
                // notification.
                if (_lotNumber == value)
                {
                    return;
                }

                _lotNumber = value;
                RaisePropertyChanged(nameof(LotNumber));
            }
        }

        public DateTime? ManufacturingDate
        {
            get => _manufacturingDate;
            set
            {
                if (_manufacturingDate == value)
                {
                    return;
                }

                _manufacturingDate = value;
                RaisePropertyChanged(nameof(ManufacturingDate));
            }
        }
    }
}
