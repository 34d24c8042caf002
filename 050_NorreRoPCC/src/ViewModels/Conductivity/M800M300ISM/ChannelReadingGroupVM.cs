/*
 * Holds one named group of channel reading entries on a certificate screen and turns it into model
 * entries. Section names the group. Setting Section refreshes the translated SectionDescription,
 * and ToModel copies Section onto every entry's Name before mapping. The parent's Resume regroups
 * saved entries by that Name. Validity and messages are gathered from the entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using Models = PRIRONOR.Certificates.PCC.Models;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM
{
    public class ChannelReadingGroupVM : BaseChildVM<IPCCCertificate, BaseVM<IPCCCertificate>>
    {
        private string _Section;

        public List<ChannelReadingEntryVM> ChannelReadings { get; } = new List<ChannelReadingEntryVM>();

        public ChannelReadingGroupVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
        }

        /// <summary>
        /// Gathers only the entries' messages, in list order.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return ChannelReadings.SelectMany(cr => cr.Messages);
        }

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            RaisePropertyChanged(nameof(SectionDescription));
        }

        public IEnumerable<Models.ChannelReadingEntry> ToModel()
        {
            // Entries take the group's section as their Name here, at export time. A section
            // changed after the entries were made still reaches the model.
            ChannelReadings.ForEach(r => r.Name = Section);
            // The Select is deferred, so each enumeration of the result calls ToModel on every
            // entry again.
            return ChannelReadings.Select(r => r.ToModel());
        }

        public int Number { get; set; }

        /// <summary>
        /// A single invalid entry makes the whole group invalid. An empty group is valid as far as
        /// the entries go.
        /// </summary>
        public override bool IsValid => base.IsValid && ChannelReadings.All(r => r.IsValid);

        /// <summary>
        /// Looks up Label_ followed by the section, so section X reads Label_X. A missing key gives
        /// an empty string.
        /// </summary>
        public string SectionDescription => Translations.ContainsKey($"Label_{Section}") ? Translations[$"Label_{Section}"] : string.Empty;

        public string Section
        {
            get
            {
                return _Section;
            }
            set
            {
                // An unchanged value raises no notifications.
                if (!EqualityComparer<string>.Default.Equals(value, _Section))
                {
                    _Section = value;
                    RaisePropertyChanged(nameof(Section));
                    RaisePropertyChanged(nameof(SectionDescription));
                }
            }
        }
    }
}
