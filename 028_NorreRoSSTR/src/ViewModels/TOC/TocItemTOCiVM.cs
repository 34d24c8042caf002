/*
 * Holds one TOC measurement row on the TOC screens: a material key plus TOC, compensated
 * conductivity and temperature values. The material key selects three translated display names
 * from the current translations. The row notifies the view whenever the key or the language
 * changes, because those names are computed on read rather than stored. Toc5000TOCiVM and
 * Toc6000TOCiVM map this row into their own measurement items.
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

    public class TocItemTOCiVM : SSTRBaseChildVM<TocTOCiVM>
    {
        #region Fields

        private string _material;
        private decimal? _toc;
        private decimal? _compensatedConductivity;
        private decimal? _temperature;
      
        #endregion

        #region Constructors

        public TocItemTOCiVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, TocTOCiVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, parentVm)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The three material names are read from Translations, so they must be re-announced after
        /// a language change or the view keeps the old text.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            RaisePropertyChanged(() => MaterialName1);
            RaisePropertyChanged(() => MaterialName2);
            RaisePropertyChanged(() => MaterialName3);
        }

        public decimal Incrementation
        {
            get
            {
                // The step sizes come straight from the TOC screen settings on every read; this
                // row holds no value of its own.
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
        public string MaterialName1
        {
            get
            {
                // The key is the material followed by a suffix, for example material "X" looks up
                // "X_1". A null material still looks up "_1", and a missing key yields an empty
                // string instead of throwing.
                if (Translations.ContainsKey(Material + "_1"))
                    return Translations[Material + "_1"];
                return string.Empty;
            }
        }

        public string MaterialName2
        {
            get
            {
                if (Translations.ContainsKey(Material + "_2"))
                    return Translations[Material + "_2"];
                return string.Empty;
            }
        }

        public string MaterialName3
        {
            get
            {
                if (Translations.ContainsKey(Material + "_3"))
                    return Translations[Material + "_3"];
                return string.Empty;
            }
        }
        /// <summary>
        /// Setting Material also raises notifications for the three names, because each name is
        /// derived from this key.
        /// </summary>
        public string Material
        {
            get
            {
                return _material;
            }
            set
            {
                // No notification is raised when the same key is assigned again.
                if (_material != value)
                {
                    _material = value;
                    RaisePropertyChanged(() => Material);
                    RaisePropertyChanged(() => MaterialName1);
                    RaisePropertyChanged(() => MaterialName2);
                    RaisePropertyChanged(() => MaterialName3);
                }
            }
        }

        public decimal? TOCValue
        {
            get
            {
                return _toc;
            }
            set
            {
                // As in the other value setters, only a real change, including null to a number,
                // raises notification.
                if (_toc != value)
                {
                    _toc = value;
                    RaisePropertyChanged(() => TOCValue);
                }
            }
        }

        public decimal? CompensatedConductivityValue
        {
            get
            {
                return _compensatedConductivity;
            }
            set
            {
                if (_compensatedConductivity != value)
                {
                    _compensatedConductivity = value;
                    RaisePropertyChanged(() => CompensatedConductivityValue);
                }
            }
        }

        public decimal? TemperatureValue
        {
            get
            {
                return _temperature;
            }
            set
            {
                if (_temperature != value)
                {
                    _temperature = value;
                    RaisePropertyChanged(() => TemperatureValue);
                }
            }
        }
        #endregion
    }
}
