/*
 * Holds one report entry's condition answer under a ConditionReportVM parent. The answer can be
 * yes, no or unanswered. The entry also exposes a translated label and turns a given answer into a
 * ConditionReportEntry record. The label is re-announced when translations change, and an
 * unanswered entry yields no record.
 */
using System.Linq.Expressions;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.Certificates.GALRITIA.Models;

namespace NorreRo.GALRITIA.ViewModels.ConditionReport
{
    public class ConditionReportEntryVM : BaseChildVM<IPHIRCertificate, ConditionReportVM>
    {
        private bool? _condition;

        public ConditionReportEntryVM(IPHIRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ConditionReportVM parentVm, string entryKey) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            EntryKey = entryKey;
        }

        public string EntryKey { get; }

        /// <summary>
        /// The label is looked up under "Label_" plus the key, so a key X reads the translation
        /// stored as "Label_X".
        /// </summary>
        public string EntryName => Translations["Label_" + EntryKey];

        public bool? Condition
        {
            get { return _condition; }
            set
            {
                if (_condition == value)
                    return;
                _condition = value;
                RaisePropertyChanged(() => Condition);
            }
        }

        /// <summary>
        /// EntryName is computed rather than stored, so bindings only see a new language if it is
        /// announced again here.
        /// </summary>
        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            RaisePropertyChanged(() => EntryName);
        }

        public ConditionReportEntry GetReportEntry(ConditionReportType reportType)
        {
            // Null means the user left the entry unanswered, and callers receive null instead of a
            // record with a guessed value.
            if (!Condition.HasValue)
                return null;

            return new ConditionReportEntry
            {
                EntryKey = EntryKey,
                IsConditionGood = Condition.Value,
                ReportType = reportType
            };
        }
    }
}
