/*
 * Provides a view-model base for grouped measurement part rows that adds no behaviour of its own.
 * Both constructors and the translation hook pass straight through to GroupedSystemPartInfoBaseVM.
 */
using NorreRo.Core;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.PCC.Factories;

namespace NorreRo.PCC.ViewModels.MeasurementUnits.Parts
{
    public class GroupedRowMeasurementPartInfoBaseVM : GroupedSystemPartInfoBaseVM
    {
        /// <summary>
        /// The parameterless constructor is protected, so only derived types can create an instance
        /// without passing dependencies.
        /// </summary>
        protected GroupedRowMeasurementPartInfoBaseVM() : base()
        {
        }

        public GroupedRowMeasurementPartInfoBaseVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, 
            IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm):base(certificate, proxy, navigation, language, screenName,
                dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        /// <summary>
        /// Only forwards to the base, so the inherited translation refresh stays in effect.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
        }
    }
}
