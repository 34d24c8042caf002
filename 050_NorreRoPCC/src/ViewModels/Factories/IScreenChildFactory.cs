/*
 * Declares the contract for building the child view models of a PCC certificate screen: system
 * parts, their groups, and relay, channel and point-channel readings. Every method takes the
 * parent view model, typed over IPCCCertificate, so each created child is tied to that parent.
 */
using NorreRo.Core.ViewModels;
using NorreRo.PCC.LookupFiles;
using NorreRo.PCC.ViewModels.Conductivity.M800M300ISM;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart;
using System.Collections.Generic;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using NorreRo.PCC.ViewModels.Conductivity.UniCond;

namespace NorreRo.PCC.ViewModels.Factories
{
    public interface IScreenChildFactory
    {
        /// <summary>
        /// The four CreateSystemPart overloads differ only by the source model they take, and all
        /// return SystemPartInfoBaseVM; only the first two also take a SettingName.
        /// </summary>
        SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPCCCertificate> parentVm, ReadingPartBase systemPart, SettingName settingName);
        SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPCCCertificate> parentVm, SystemPartInfoBase systemPart, SettingName settingName);
        SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPCCCertificate> parentVm, Part systemPart);
        SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPCCCertificate> parentVm, ReadingPart systemPart);
        /// <summary>
        /// Takes already built part view models, so callers create the parts before grouping them
        /// under a name.
        /// </summary>
        GroupedSystemPartInfoBaseVM CreateSystemPartGroup(BaseVM<IPCCCertificate> parentVm, string groupName, IEnumerable<SystemPartInfoBaseVM> systemParts);
        GroupedSystemPartInfoBaseVM CreateMeasurementPartGroup(BaseVM<IPCCCertificate> parentVm, string groupName, IEnumerable<SystemPartInfoBaseVM> systemParts);
        /// <summary>
        /// Reading groups and entries take no source model; groups need only a name, and entries
        /// only the parent.
        /// </summary>
        RelayReadingGroupVM CreateRelayReadingGroup(BaseVM<IPCCCertificate> parentVm, string groupName);
        ChannelReadingGroupVM CreateChannelReadingGroup(BaseVM<IPCCCertificate> parentVm, string groupName);
        RelayReadingEntryVM CreateRelayReading(BaseVM<IPCCCertificate> parentVm);
        ChannelReadingEntryVM CreateChannelReading(BaseVM<IPCCCertificate> parentVm);
        PointChannelEntryVM CreatePointChannel(BaseVM<IPCCCertificate> parentVm);
    }
}
