/*
 * Holds one slope/offset pair of a TOC calibration as a child of TocCalibrationVM. Its labels come
 * from translation keys chosen by the 1-based Index, with a run of asterisks appended, and their
 * change notifications are raised again when translations change. GetFactor packs the current
 * values and translated names into a TocCalibrationFactor for saving, and ReadFactor loads values
 * back when a calibration is resumed.
 */
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.TocCalibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
    public class TocCalibrationFactorVM : BaseChildVM<IPCCCertificate, TocCalibrationVM>
    {
        public int Index { get; }
        /// <summary>
        /// Index is 1-based: Index 1 reads Slopes[0], and with a mark count of 2 the label ends in
        /// "**".
        /// </summary>
        public string SlopeDisplayName => Translations[TranslationKeys.Slopes[Index - 1]] + GetMarks(_markCount);
      
        private decimal? _slope;
      
        public decimal? Slope 
        { 
            get { return _slope; }
            set {
                // Assigning an equal value raises no change notification.
                if (value == _slope) return;

                _slope = value;
                RaisePropertyChanged(() => Slope);
            }
        }
        public string OffsetDisplayName => Translations[TranslationKeys.Offsets[Index - 1]] + GetMarks(_markCount);

        private decimal? _offset;

        public decimal? Offset 
        { 
            get { return _offset; }
            set {
                if (value == _offset) return;

                _offset = value;
                RaisePropertyChanged(() => Offset);
            }
        }

        private readonly int _markCount;

        public TocCalibrationFactorVM(IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language,
            string screenName, IDateTimeFormatProvider dateTimeFormatProvider, TocCalibrationVM parentVm, int index,
            int markCount) : base(parentVm.CurrentCertificate, proxy, navigation, language, screenName,
            dateTimeFormatProvider, parentVm)
        {
            _markCount = markCount;
            Index = index;
        }

        private static string GetMarks(int markCount)
        {
            // A mark count of 0 gives an empty string, and a negative count makes
            // Enumerable.Repeat throw ArgumentOutOfRangeException.
            return new string(Enumerable.Repeat('*', markCount).ToArray());
        }

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            RaisePropertyChanged(() => SlopeDisplayName);
            RaisePropertyChanged(() => OffsetDisplayName);
        }

        public TocCalibrationFactor GetFactor()
        {
            // Names are stored as translated text in the current language rather than as keys, and
            // both values may be null when unset.
            var factor = new TocCalibrationFactor()
            {
                OffsetName = Translations[TranslationKeys.Offsets[Index - 1]],
                OffsetValue = new DecimalNumberDisplay() { Actual = Offset },
                SlopeName = Translations[TranslationKeys.Slopes[Index - 1]],
                SlopeValue = new DecimalNumberDisplay() { Actual = _slope }
            };

            return factor;
        }

        public void ReadFactor(TocCalibrationFactor tocCalibrationFactor)
        {
            // Assigning through the properties raises change notifications, so bound fields
            // refresh.
            Offset = tocCalibrationFactor.OffsetValue;
            Slope = tocCalibrationFactor.SlopeValue;
        }
    }
}
