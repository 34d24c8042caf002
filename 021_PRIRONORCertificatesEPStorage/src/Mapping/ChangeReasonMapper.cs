/*
 * Pairs fourteen ValueChangeReason members, from Init through IncorrectTestConfiguration, with the
 * stored Storage.Models.Common.ValueChangeReason members of identical names. The dictionary is
 * built in the constructor and handed to the inherited SetMap, so the pairs are fixed for the life
 * of each mapper. Each stored value is used once, which makes the table one to one.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    public class ChangeReasonMapper :
             MapBasedEnumMapper<ValueChangeReason, Storage.Models.Common.ValueChangeReason>
    {
        /// <summary>
        /// Expression-bodied: each access runs the constructor and builds the fourteen-entry
        /// dictionary again.
        /// </summary>
        public static ChangeReasonMapper Instance => new ChangeReasonMapper();

        /// <summary>
        /// Public as well, so a mapper can be created directly with the same pairs that Instance
        /// gives.
        /// </summary>
        public ChangeReasonMapper()
        {
            // The three Cancel entries and IncorrectTestConfiguration sit at the end; the order in
            // the initializer does not matter for lookup by key.
            SetMap(new Dictionary<ValueChangeReason, Storage.Models.Common.ValueChangeReason>
            {
                [ValueChangeReason.Init] = Storage.Models.Common.ValueChangeReason.Init,
                [ValueChangeReason.ReadingCopy] = Storage.Models.Common.ValueChangeReason.ReadingCopy,
                [ValueChangeReason.EnvDisturbance] = Storage.Models.Common.ValueChangeReason.EnvDisturbance,
                [ValueChangeReason.IncorrectLoadLocation] = Storage.Models.Common.ValueChangeReason.IncorrectLoadLocation,
                [ValueChangeReason.IncorrectWeight] = Storage.Models.Common.ValueChangeReason.IncorrectWeight,
                [ValueChangeReason.IncorrectLoad] = Storage.Models.Common.ValueChangeReason.IncorrectLoad,
                [ValueChangeReason.TareChanged] = Storage.Models.Common.ValueChangeReason.TareChanged,
                [ValueChangeReason.ShapeChanged] = Storage.Models.Common.ValueChangeReason.ShapeChanged,
                [ValueChangeReason.DeviceNotSettled] = Storage.Models.Common.ValueChangeReason.DeviceNotSettled,
                [ValueChangeReason.ImproperlyTransposedReadingOrTypo] = Storage.Models.Common.ValueChangeReason.ImproperlyTransposedReadingOrTypo,
                [ValueChangeReason.CancelInterrupted] = Storage.Models.Common.ValueChangeReason.CancelInterrupted,
                [ValueChangeReason.CancelTechnicalSoftwareDeviceMalfunction] = Storage.Models.Common.ValueChangeReason.CancelTechnicalSoftwareDeviceMalfunction,
                [ValueChangeReason.CancelIncorrectTestSetupParams] = Storage.Models.Common.ValueChangeReason.CancelIncorrectTestSetupParams,
                [ValueChangeReason.IncorrectTestConfiguration] = Storage.Models.Common.ValueChangeReason.IncorrectTestConfiguration
            });
        }
    }
}
