/*
 * Backs a conductivity screen that collects either relay reading groups or channel reading groups,
 * as StoredOption selects. ReadingsCount drives the layout. Setting it resizes the active
 * collection, keeps the groups already there and creates the missing ones through the screen child
 * factory with a config profile applied. Resume rebuilds that layout from saved data: it groups
 * entries by Name, sets the count, then maps entries into the groups. ToModel flattens the groups
 * back into one ConductivityData.
 */
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.ViewModels.Conductivity.M800M300ISM.ConfigProfiles;
using NorreRo.PCC.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using Models = PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.TypeMapping;
using NorreRo.Core.Processes;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM
{
    public class M800M300ISMConductivityVM
        : BaseChildVM<IPCCCertificate, ConductivityVM>, IConductivityDisplayModel
    {
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IViewModelConfigProfileFactory _configProfileFactory;
        private readonly ITypeMapper _mapper;
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Stays null until a count is chosen. The refresh methods treat null as zero groups.
        /// </summary>
        private OptionItem<int> _ReadingsCount;
        
        public ObservableCollection<RelayReadingGroupVM> RelayReadings { get; } = new ObservableCollection<RelayReadingGroupVM>();

        public ObservableCollection<ChannelReadingGroupVM> ChannelReadings { get; } = new ObservableCollection<ChannelReadingGroupVM>();

        /// <summary>
        /// Choices for ReadingsCount. Resume looks up a saved group count by value here, so a count
        /// missing from this list sets ReadingsCount to null.
        /// </summary>
        public ObservableCollection<OptionItem<int>> AllReadingsCount { get; } = new ObservableCollection<OptionItem<int>>();

        public M800M300ISMConductivityVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IViewModelConfigProfileFactory configProfileFactory, IScreenChildFactory screenChildFactory, ConductivityVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
            _configProfileFactory = configProfileFactory;
        }

        /// <summary>
        /// The parent screen's pass read as what this screen asks for: relays as found and channels
        /// as left, as the factory's profiles for each pass offer them. A value set here is written
        /// back as its pass, so the parent keeps AsFound or AsLeft.
        /// </summary>
        public override Options? StoredOption
        {
            get { return base.StoredOption == Options.AsFound ? Options.RelayReading : base.StoredOption == Options.AsLeft ? Options.ChannelReading : base.StoredOption; }
            set { base.StoredOption = value == Options.RelayReading ? Options.AsFound : value == Options.ChannelReading ? Options.AsLeft : value; }
        }

        public void Resume(Models.ConductivityData data)
        {
            // Order matters in both branches. Setting ReadingsCount first makes the refresh build
            // the groups, and only then can entries be mapped into them by index.
            switch (StoredOption)
            {
                case Options.RelayReading:
                    // GroupBy keeps the order in which names first appear. For example, relays
                    // named A, A, B give two groups, A then B. The grouping is deferred, so each
                    // Count and ElementAt call runs it again over data.Relays.
                    var grps = data.Relays.GroupBy(gr => gr.Name);
                    ReadingsCount = AllReadingsCount.FirstOrDefault(r => r.Value == grps.Count());
                    for (var i = 0; i < grps.Count(); i++)
                    {
                        var grp = grps.ElementAt(i);
                        // Skipped when the refresh made fewer groups than the saved data holds,
                        // such as a null count giving none.
                        var rr = RelayReadings.ElementAtOrDefault(i);
                        if (rr == null)
                        {
                            continue;
                        }

                        rr.Section = grp.FirstOrDefault()?.Name ?? rr.Section;
                        // Runs over the entries the group already has, not over the saved ones.
                        // Saved entries beyond that count are ignored.
                        for (var j = 0; j < rr.RelayReadings.Count; j++)
                        {
                            _mapper.Map(grp.ElementAtOrDefault(j), rr.RelayReadings[j]);
                        }

                        // Renumbers the groups from 1 in saved order.
                        rr.Number = i + 1;
                    }
                    break;
                case Options.ChannelReading:
                    var chs = data.Channels.GroupBy(gr => gr.Name);
                    // Same steps as the relay branch, applied to the channel entries and
                    // ChannelReadings.
                    ReadingsCount = AllReadingsCount.FirstOrDefault(r => r.Value == chs.Count());
                    for (var i = 0; i < chs.Count(); i++)
                    {
                        var grp = chs.ElementAt(i);
                        var cr = ChannelReadings.ElementAtOrDefault(i);
                        if (cr == null)
                        {
                            continue;
                        }

                        cr.Section = grp.FirstOrDefault()?.Name ?? cr.Section;
                        for (var j = 0; j < cr.ChannelReadings.Count; j++)
                        {
                            _mapper.Map(grp.ElementAtOrDefault(j), cr.ChannelReadings[j]);
                        }

                        cr.Number = i + 1;
                    }
                    break;
            }

        }

        /// <summary>
        /// Maps the screen's own fields onto fresh data from the factory, then fills only the list
        /// for the active option. Any other option returns null.
        /// </summary>
        public Models.ConductivityData ToModel()
        {
            switch (StoredOption)
            {
                case Options.RelayReading:
                    var relayModel = _mapper.Map(this, _certificateDataFactory.CreateConductivityData());
                    relayModel.Relays = new List<Models.RelayReadingEntry>();
                    // Entries are flattened group by group, each group in its own entry order,
                    // which is the order Resume regroups them from.
                    relayModel.Relays.AddRange(RelayReadings.SelectMany(r => r.RelayReadings).Select(r => r.ToModel()));
                    return relayModel;
                case Options.ChannelReading:
                    var channelModel = _mapper.Map(this, _certificateDataFactory.CreateConductivityData());
                    channelModel.Channels = new List<Models.ChannelReadingEntry>();
                    channelModel.Channels.AddRange(ChannelReadings.SelectMany(r => r.ChannelReadings).Select(r => r.ToModel()));
                    return channelModel;
            }

            return null;
        }

        /// <summary>
        /// Keeps the first count groups and appends new ones up to count. With five groups and a
        /// count of 3, groups 4 and 5 are dropped. With two groups and a count of 4, groups 3 and 4
        /// are created with screen names 3 and 4 and Number 3 and 4. Groups that are kept are the
        /// same instances, so their entered values survive a resize.
        /// </summary>
        public void RefreshRelayReadings()
        {
            var count = ReadingsCount?.Value ?? 0;
            var rrs = RelayReadings.Take(count).ToList();
            for (var i = rrs.Count(); i < count; i++)
            {
                var rr = _screenChildFactory.CreateRelayReadingGroup(this, $"{i + 1}");
                // Each new group gets the relay group profile before it joins the collection.
                _configProfileFactory.CreateConfigProfile<RelayReadingGroupConductivityProfile, RelayReadingGroupVM>().ApplyProfile(rr);
                rr.Number = i + 1;
                rrs.Add(rr);
            }

            RelayReadings.Clear();
            RelayReadings.AddRange(rrs);
        }

        protected override void TranslationsUpdated()
        {
            base.TranslationsUpdated();

            RaisePropertyChanged(nameof(ReadingsDescription));
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Channel messages come first, then relay messages. Both collections are included
            // whatever the option.
            return ChannelReadings.SelectMany(cr => cr.Messages).Concat(RelayReadings.SelectMany(rr => rr.Messages));
        }

        /// <summary>
        /// Same resizing as RefreshRelayReadings, building groups with the channel group profile
        /// instead.
        /// </summary>
        public void RefreshChannelReadings()
        {
            var count = ReadingsCount?.Value ?? 0;
            var crs = ChannelReadings.Take(count).ToList();
            for (var i = crs.Count(); i < count; i++)
            {
                var cr = _screenChildFactory.CreateChannelReadingGroup(this, $"{i + 1}");
                _configProfileFactory.CreateConfigProfile<ChannelReadingGroupConductivityProfile, ChannelReadingGroupVM>().ApplyProfile(cr);
                cr.Number = i + 1;
                crs.Add(cr);
            }

            ChannelReadings.Clear();
            ChannelReadings.AddRange(crs);
        }
        /// <summary>
        /// Label for the collection the active option shows. Under any other option it is empty.
        /// TranslationsUpdated raises it again.
        /// </summary>
        public string ReadingsDescription
        {
            get
            {
                switch (StoredOption)
                {
                    case Options.RelayReading:
                        return Translations[$"Label_{nameof(RelayReadings)}"];
                    case Options.ChannelReading:
                        return Translations[$"Label_{nameof(ChannelReadings)}"];
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// Both collections must be valid, not only the active one.
        /// </summary>
        public override bool IsValid => base.IsValid && RelayReadings.All(r => r.IsValid) && ChannelReadings.All(c => c.IsValid);

        public OptionItem<int> ReadingsCount
        {
            get
            {
                return _ReadingsCount;
            }
            set
            {
                // Re-setting the same item does nothing. Only a changed value rebuilds groups, and
                // only for the active option. Under neither option the value is just stored.
                if (!EqualityComparer<OptionItem<int>>.Default.Equals(value, _ReadingsCount))
                {
                    _ReadingsCount = value;
                    RaisePropertyChanged(nameof(ReadingsCount));
                    if (StoredOption == Options.RelayReading)
                    {
                        RefreshRelayReadings();
                    }

                    if (StoredOption == Options.ChannelReading)
                    {
                        RefreshChannelReadings();
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the base Messages collection through the interface.
        /// </summary>
        ObservableCollection<Message> IConductivityDisplayModel.Messages => Messages;
    }
}
