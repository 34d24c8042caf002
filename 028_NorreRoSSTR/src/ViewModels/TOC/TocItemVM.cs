/*
 * Models one TOC row on the plain TOC screen: a material key, a conductivity value and a list of
 * readings whose mean is shown as the average. The material key selects translated names and
 * equation texts that are computed when read. Because of that, key and language changes
 * re-announce them. Initialization, messages and validity are carried down to the readings. When a
 * reading changes, it calls RaiseAverageChanged so the average refreshes.
 */
namespace NorreRo.SSTR.ViewModels.TOC
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using NorreRo.Core;
    using NorreRo.Core.Common;
    using NorreRo.Core.Models;
    using NorreRo.SSTR.LookupFiles;
    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.SSTR.Models;
    using PRIRONOR.TypeMapping;
    using NorreRo.Core.Processes;

    public class TocItemVM : SSTRBaseChildVM<TocVM>
    {
        #region Fields

        private string _material;
        private decimal? _conductivity;
        /// <summary>
        /// The list is created once and never replaced; callers add or remove readings in place.
        /// Adding or removing a reading does not itself refresh AverageValue.
        /// </summary>
        public List<TocItemReadingVM> Readings { get; } = new List<TocItemReadingVM>();

        #endregion

        #region Constructors

        public TocItemVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, TocVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, parentVm)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called by a reading whenever its value changes. No cached average exists; the view
        /// simply reads AverageValue again.
        /// </summary>
        public void RaiseAverageChanged()
        {
            RaisePropertyChanged(() => AverageValue);
        }
        #endregion

        #region Properties

        /// <summary>
        /// The names and equation texts are all read from Translations, so all six must be
        /// announced after a language change.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            RaisePropertyChanged(() => MaterialName1);
            RaisePropertyChanged(() => MaterialName2);
            RaisePropertyChanged(() => MaterialName3);

            RaisePropertyChanged(() => Equation1);
            RaisePropertyChanged(() => Equation2);
            RaisePropertyChanged(() => Equation3);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The base class runs first, then each reading is initialized in list order.
            foreach (TocItemReadingVM vm in Readings)
                vm.InitializeViewModel();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Only the readings' messages are gathered here; an empty list yields no messages.
            return Readings.SelectMany(x => x.Messages);
        }

        public decimal Incrementation
        {
            get
            {
                // Both step sizes are read from the TOC screen settings each time, with no local
                // copy.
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

        public string Equation1
        {
            get
            {
                // Equation keys follow the same pattern as the names, for example material "X"
                // gives "X_Equation1". A missing key yields an empty string.
                if (Translations.ContainsKey(Material + "_Equation1"))
                    return Translations[Material + "_Equation1"];
                return string.Empty;
            }
        }

        public string Equation2
        {
            get
            {
                if (Translations.ContainsKey(Material + "_Equation2"))
                    return Translations[Material + "_Equation2"];
                return string.Empty;
            }
        }

        public string Equation3
        {
            get
            {
                if (Translations.ContainsKey(Material + "_Equation3"))
                    return Translations[Material + "_Equation3"];
                return string.Empty;
            }
        }

        public override bool IsValid
        {
            get
            {
                // The row is valid only if its own checks pass and every reading is valid; with no
                // readings, All returns true, so only the base check counts.
                return base.IsValid && Readings.All(i => i.IsValid);
            }
        }
        public string Material
        {
            get
            {
                return _material;
            }
            set
            {
                // All six derived texts depend on Material, so each one is re-announced when the
                // key really changes.
                if (_material != value)
                {
                    _material = value;
                    RaisePropertyChanged(() => Material);
                    RaisePropertyChanged(() => MaterialName1);
                    RaisePropertyChanged(() => MaterialName2);
                    RaisePropertyChanged(() => MaterialName3);
                    RaisePropertyChanged(() => Equation1);
                    RaisePropertyChanged(() => Equation2);
                    RaisePropertyChanged(() => Equation3);
                }
            }
        }

        public decimal? ConductivityValue
        {
            get
            {
                return _conductivity;
            }
            set
            {
                if (_conductivity != value)
                {
                    _conductivity = value;
                    RaisePropertyChanged(() => ConductivityValue);
                }
            }
        }

        public decimal? AverageValue
        {
            get
            {
                // Average over nullable decimals skips nulls: readings 2.0, null and 4.0 give 3.0.
                // It returns null when the list is empty or every reading is null.
                return Readings.Select(reading => reading.ReadingValue).Average();
            }
        }
        #endregion

    }
}
