/*
 * Pairs thirteen ValueChangeReason members with the same-named members of the stored
 * Storage.Models.Common.ValueChangeReason. Every pair matches by name and every stored value
 * appears once, so the table reads the same in either direction. A new reason has to be added to
 * both enums and listed here before it has a pair.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// The bare ValueChangeReason is the source type; the Storage.Models.Common prefix names the
    /// stored one.
    /// </summary>
    public class ChangeReasonMapper :
             MapBasedEnumMapper<ValueChangeReason, Storage.Models.Common.ValueChangeReason>
    {
        /// <summary>
        /// Every read allocates a new mapper and rebuilds all thirteen pairs.
        /// </summary>
        public static ChangeReasonMapper Instance => new ChangeReasonMapper();

        public ChangeReasonMapper()
        {
            // Indexer initializers assign rather than add, so listing a key twice keeps the later
            // value with no error.
            SetMap(new Dictionary<ValueChangeReason, Storage.Models.Common.ValueChangeReason>
            {
                [ValueChangeReason.Unexpected] = Storage.Models.Common.ValueChangeReason.Unexpected,
                [ValueChangeReason.Undefined] = Storage.Models.Common.ValueChangeReason.Undefined,
                [ValueChangeReason.UserChange] = Storage.Models.Common.ValueChangeReason.UserChange,
                [ValueChangeReason.DeviceFault] = Storage.Models.Common.ValueChangeReason.DeviceFault,
                [ValueChangeReason.UserRepeat] = Storage.Models.Common.ValueChangeReason.UserRepeat,
                [ValueChangeReason.OutOfService] = Storage.Models.Common.ValueChangeReason.OutOfService,
                [ValueChangeReason.DeviceChange] = Storage.Models.Common.ValueChangeReason.DeviceChange,
                [ValueChangeReason.UserResume] = Storage.Models.Common.ValueChangeReason.UserResume,
                [ValueChangeReason.AutoRepeat] = Storage.Models.Common.ValueChangeReason.AutoRepeat,
                [ValueChangeReason.IpExceededMinimum] = Storage.Models.Common.ValueChangeReason.IpExceededMinimum,
                [ValueChangeReason.IpExceededMaximum] = Storage.Models.Common.ValueChangeReason.IpExceededMaximum,
                [ValueChangeReason.OverMaxSteady] = Storage.Models.Common.ValueChangeReason.OverMaxSteady,
                [ValueChangeReason.DeviceFaultMax] = Storage.Models.Common.ValueChangeReason.DeviceFaultMax
            });
        }
    }
}
