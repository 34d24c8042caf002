/*
 * Groups relay reading entries under one section. It collects their validation messages and
 * validity and turns them into model entries. Section is the group's label key. Its translation
 * with a "Label_" prefix is exposed for display. It is also stamped onto every entry as its Name
 * when converting to models.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM
{
    public class RelayReadingGroupVM : BaseChildVM<IPCCCertificate, BaseVM<IPCCCertificate>>
    {
        private string _Section;

        public List<RelayReadingEntryVM> RelayReadings { get; } = new List<RelayReadingEntryVM>();

        public RelayReadingGroupVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            
        }

        #region Validation

        /// <summary>
        /// The group's child messages are all of its entries' messages flattened into one sequence.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return RelayReadings.SelectMany(cr => cr.Messages);
        }

        #endregion

        #region Presentation logic

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();
            RaisePropertyChanged(nameof(SectionDescription));
        }

        /// <summary>
        /// Entry names are set eagerly. The mapping to models is deferred, and it runs again each
        /// time the returned sequence is enumerated.
        /// </summary>
        public IEnumerable<RelayReadingEntry> ToModel()
        {
            RelayReadings.ForEach(r =>
            {
                // Overwrites any name an entry already had, so every produced model carries the
                // group's section.
                r.Name = Section;
            });
            return RelayReadings.Select(r => r.ToModel());
        }

        #endregion

        public int Number { get; set; }

        /// <summary>
        /// The group is valid only if its own validation passes and every entry is valid. An empty
        /// group counts as valid in terms of its entries.
        /// </summary>
        public override bool IsValid => base.IsValid && RelayReadings.All(r => r.IsValid);

        /// <summary>
        /// Unlike the entry's requirement description, a missing translation gives an empty string
        /// here, not the raw section key.
        /// </summary>
        public string SectionDescription => Translations.ContainsKey("Label_" + Section) ? Translations["Label_" + Section] : string.Empty;

        /// <summary>
        /// Changing the section also re-announces SectionDescription, which is derived from it.
        /// </summary>
        public string Section
        {
            get { return _Section; }
            set
            {
                if (!Equals(value, _Section))
                {
                    _Section = value;
                    RaisePropertyChanged(nameof(Section));
                    RaisePropertyChanged(nameof(SectionDescription));
                }
            }
        }
    }
}
