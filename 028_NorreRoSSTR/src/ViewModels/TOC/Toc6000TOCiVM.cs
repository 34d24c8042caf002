/*
 * Builds the measurement model for one TOC row on the 6000 variant of the TOC screen, and inherits
 * everything else from TocTOCiVM. The type mapper copies the row view model onto a new 6000 item
 * made by the certificate data factory. The three measured values then get a format string derived
 * from the row's step size.
 */
namespace NorreRo.SSTR.ViewModels.TOC
{
    using NorreRo.Core;
    using NorreRo.Core.Common;
    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.SSTR.Models;
    using PRIRONOR.Certificates.SSTR.Models.Factories;
    using PRIRONOR.TypeMapping;
    using NorreRo.SSTR.ViewModels.Factories;
    using NorreRo.Core.Processes;

    public class Toc6000TOCiVM : TocTOCiVM
    {
        #region Constructors

        public Toc6000TOCiVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, ISSTRScreenChildFactory screenChildFactory)
            : base(certificate,  proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, screenChildFactory)
        {
        }

        #endregion

        #region Base Overrides


        override protected TOCMeasurementItemBase MapItemToModel(TocItemTOCiVM si)
        {
            // The factory supplies the concrete 6000 item, so the result carries that type behind
            // the base return type declared by the override.
            var result = _mapper.Map<TocItemTOCiVM, TOCMeasurementItem6000TOCi>(si, _certificateDataFactory.CreateTocMeasurementItem6000TOCi());
            var formatString = si.Incrementation.GetFormatString();
            // A single format string, derived from the row's step size, is assigned to TOC,
            // temperature and compensated conductivity alike.
            result.TOCValue.Format = result.TemperatureValue.Format = result.CompensatedConductivityValue.Format = formatString;

            return result;
        }
        #endregion
    }
}
