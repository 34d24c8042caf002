/*
 * Holds one numbered reading that belongs to a TOC row (TocItemVM). It exposes the screen's TOC
 * step sizes for editing. A change to the reading notifies the view and also tells the parent row
 * to refresh its average, so the row's computed mean follows edits made here.
 */
namespace NorreRo.SSTR.ViewModels.TOC
{
    using System.Linq.Expressions;
    using NorreRo.Core;
    using NorreRo.Core.Common;
    using NorreRo.SSTR.LookupFiles;
    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.SSTR.Models;
    using PRIRONOR.TypeMapping;
    using NorreRo.Core.Processes;

    public class TocItemReadingVM : SSTRBaseChildVM<TocItemVM>
    {
        #region Fields

        /// <summary>
        /// Position of this reading within its parent row, kept only for display and binding.
        /// </summary>
        private int _ordinal;
        /// <summary>
        /// Null means no value has been entered yet; the parent average skips null readings.
        /// </summary>
        private decimal? _reading;
       
        #endregion

        #region Constructors

        public TocItemReadingVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, TocItemVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, parentVm)
        {
        }

        #endregion

        #region Properties
        public decimal Incrementation
        {
            get
            {
                // The TOC screen formatting is looked up on every read rather than cached, so a
                // change in the settings shows up the next time the view reads it.
                return SSTRSettings.GetFormatting(SettingName.TOC, SettingType.Screen).Incrementation;
            }
        }

        public decimal Decrementation
        {
            get
            {
                return SSTRSettings.GetFormatting(SettingName.TOC, SettingType.Screen).Decrementation;
            }
        }

        public int Ordinal
        {
            get
            {
                return _ordinal;
            }
            set
            {
                if (_ordinal != value)
                {
                    _ordinal = value;
                    RaisePropertyChanged(() => Ordinal);
                }
            }
        }

        public decimal? ReadingValue
        {
            get
            {
                return _reading;
            }
            set
            {
                // The equality check keeps a repeated value from raising notifications or
                // recalculating the parent average; for a nullable decimal, null equals null but
                // null does not equal 0.
                if (_reading != value)
                {
                    _reading = value;
                    RaisePropertyChanged(() => ReadingValue);
                    // This keeps the parent's AverageValue in step with edits here; with no
                    // parent, only this reading is notified.
                    ParentVM?.RaiseAverageChanged();
                }
            }
        }
        #endregion
    }
}
