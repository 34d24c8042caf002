/*
 * Screen view model for one solution entry: it holds the material, use-by date, lot number and
 * concentration a user edits. It also exposes three translated material names, looked up in the
 * inherited Translations dictionary under the keys Material plus "_1", "_2" and "_3". Each setter
 * writes and raises change notifications only when the new value differs from the stored one. The
 * three name properties are announced again when Material changes and when translations are
 * reloaded, so bound views pick up the new names.
 */
using System;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.SSTR.LookupFiles;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.TypeMapping;

namespace NorreRo.SSTR.ViewModels.Solution
{
    public partial class SolutionItemVM : SSTRBaseChildVM<SolutionVM>
    {
        /// <summary>
        /// Read from the Solution screen formatting settings on every access rather than cached, so
        /// it reflects whatever SSTRSettings returns at that moment.
        /// </summary>
        public decimal Incrementation => SSTRSettings.GetFormatting(SettingName.Solution, SettingType.Screen).Incrementation;
        public decimal Decrementation => SSTRSettings.GetFormatting(SettingName.Solution, SettingType.Screen).Decrementation;

        /// <summary>
        /// Returns an empty string when the key is missing. With Material "ABC" the key is "ABC_1",
        /// and with a null Material the concatenation gives the key "_1".
        /// </summary>
        public string MaterialName1 =>
            this.Translations.ContainsKey(Material + "_1")
            ? this.Translations[Material + "_1"]
            : string.Empty;

        public string MaterialName2 =>
            this.Translations.ContainsKey(Material + "_2")
            ? this.Translations[Material + "_2"]
            : string.Empty;

        public string MaterialName3 =>
            this.Translations.ContainsKey(Material + "_3")
            ? this.Translations[Material + "_3"]
            : string.Empty;

        private string _material = default(string);
        public string Material
        {
            get { return this._material; }
            set
            {
                if (this._material != value)
                {
                    this._material = value;
                    this.RaisePropertyChanged(() => Material);
                    // The three name properties are derived from Material, so they are raised here
                    // too; without this, bound views would keep showing the names for the old
                    // material.
                    this.RaisePropertyChanged(() => MaterialName1);
                    this.RaisePropertyChanged(() => MaterialName2);
                    this.RaisePropertyChanged(() => MaterialName3);
                }
            }
        }

        private DateTime? _useByDate = default(DateTime?);
        public DateTime? UseByDate
        {
            get { return this._useByDate; }
            set
            {
                if (this._useByDate != value)
                {
                    this._useByDate = value;
                    this.RaisePropertyChanged(() => UseByDate);
                }
            }
        }

        private string _lotNo = default(string);
        public string LotNo
        {
            get { return this._lotNo; }
            set
            {
                if (this._lotNo != value)
                {
                    this._lotNo = value;
                    this.RaisePropertyChanged(() => LotNo);
                }
            }
        }

        private decimal? _concentration = default(decimal?);
        public decimal? ConcentrationValue
        {
            get { return this._concentration; }
            set
            {
                if (this._concentration != value)
                {
                    this._concentration = value;
                    this.RaisePropertyChanged(() => ConcentrationValue);
                }
            }
        }

        public SolutionItemVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, SolutionVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider,
                mapper, parentVm)
        {
        }

        /// <summary>
        /// The material names are derived from Translations, so they are raised again here even
        /// though Material itself is unchanged.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            this.RaisePropertyChanged(() => MaterialName1);
            this.RaisePropertyChanged(() => MaterialName2);
            this.RaisePropertyChanged(() => MaterialName3);
        }
    }
}
