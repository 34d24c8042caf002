/*
 * Defines one calibration row, pairing a resistance reading and a temperature reading that share a
 * single part name, plus the factory the profiles use to build these rows. The entry creates both
 * readings itself, so the readings are owned by the entry and keep it as their parent. Its
 * calibrator name is looked up in the translations on each access, and it is re-announced when the
 * language changes. CreateChannelEntry gathers both readings and the units label into a
 * PCCResTempChannelEntry; ReadChannelEntry loads them back. The factory builds each row against
 * the parent view model's current certificate.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel
{
    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.PCC.Contracts;
    using PRIRONOR.Certificates.PCC.Models.Calibration;
    using PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart;
    using NorreRo.Core;
    using NorreRo.Core.Common;
    using NorreRo.Core.Models;
    using NorreRo.Core.Processes;
    using NorreRo.Core.ViewModels;
    using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel.ConfigProfiles;
    using FluentValidation;
    using System.Collections.Generic;
    using System.Linq;

    public class ResTempChannelEntryVM : BaseChildVM<IPCCCertificate, ResTempChannelCalibrationVM>
    {
        private readonly string _partName;

        public ResTempChannelEntryVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider, string partName, string readingUnitsLabel, ResTempChannelCalibrationVM parentVm) : base(certificate, proxy, navigation, language, null, dateTimeFormatProvider, parentVm)
        {
            _partName = partName;
            this.ReadingUnitsLabel = readingUnitsLabel;
            // Both readings use the same part name, so they compare against the resistance and
            // temperature values of one part model.
            this.Resistance = new Reading.ResChannelReading(certificate, proxy, navigation, language, dateTimeFormatProvider, partName, this);
            this.Temperature = new Reading.TempChannelReading(certificate, proxy, navigation, language, dateTimeFormatProvider, partName, this);
        }

        /// <summary>
        /// Looked up on every read, for example with the key "Label_ResHi1_Part".
        /// </summary>
        public string Calibrator => this.Translations["Label_" + _partName];
        public string ReadingUnitsLabel { get; }
        public Reading.ResTempChannelReadingVM Resistance { get; }
        public Reading.ResTempChannelReadingVM Temperature { get; }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Combines the validation messages of both readings, so the row reports errors from
            // either one.
            if (this.Resistance != null && this.Temperature != null)
            {
                return this.Resistance.Messages.Concat(this.Temperature.Messages);
            }

            return Enumerable.Empty<Message>();
        }

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            // The calibrator name depends on the translations, so it is re-announced after the
            // language changes.
            this.RaisePropertyChanged(() => this.Calibrator);
        }

        public PCCResTempChannelEntry CreateChannelEntry()
        {
            PCCResTempChannelEntry ret = new PCCResTempChannelEntry();
            ret.CalibratorName = this.Calibrator;
            // Resistance is a ResChannelReading, whose GetResReading always returns a new object,
            // so the units label can be set on it two lines below. Temperature is a
            // TempChannelReading, which supplies the temperature half.
            ret.ResReading = Resistance.GetResReading();
            ret.TempReading = Temperature.GetTempReading();
            ret.ResReading.ResReadingUnit = ReadingUnitsLabel;
            return ret;
        }

        /// <summary>
        /// A missing half is skipped, leaving that reading's current value in place.
        /// </summary>
        public void ReadChannelEntry(PCCResTempChannelEntry pccResTempChannelEntry)
        {
            if (pccResTempChannelEntry.ResReading != null)
            {
                this.Resistance.ReadResReading(pccResTempChannelEntry.ResReading);
            }

            if (pccResTempChannelEntry.TempReading != null)
            {
                Temperature.ReadTempReading(pccResTempChannelEntry.TempReading);
            }
        }
    }

    public class ResTempChannelEntryFactory : IResTempChannelEntryFactory
    {
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ILanguageInstance _language;
        private readonly ICertificateNavigation _navigation;
        private readonly IProxy _proxy;

        public ResTempChannelEntryFactory(IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider)
        {
            this._proxy = proxy;
            this._navigation = navigation;
            this._language = language;
            this._dateTimeFormatProvider = dateTimeFormatProvider;
        }

        public ResTempChannelEntryVM CreateEntry(string partName, string readingUnitLabel, ResTempChannelCalibrationVM parentVm)
        {
            // The certificate comes from the parent, so every row in a channel reads the same
            // certificate as its parent view model.
            return new ResTempChannelEntryVM(parentVm.CurrentCertificate, _proxy, _navigation, _language, _dateTimeFormatProvider, partName, readingUnitLabel, parentVm);
        }
    }
}
