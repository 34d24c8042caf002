/*
 * Holds the nine general visual inspection answers as pass/fail list items, copied to and from the
 * certificate's GeneralVisualInspection model by matching property names.
 */
#region

using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.XrPv.XrPvEnums;
using PRIRONOR.Certificates.Common.Models;

#endregion

namespace NorreRo.XrPv.ViewModels.Tests
{
    public class GeneralVisualInspectionViewModel : XrPvBaseReadingViewModel<ChecklistTestViewModel>
    {
        public GeneralVisualInspectionViewModel(ChecklistTestViewModel testViewModel)
            : base(testViewModel)
        {
        }

        /// <summary>
        /// A property is required only if it has a NotNull rule in
        /// GeneralVisualInspectionViewModelValidator. One added here without a rule stays optional,
        /// and without a same-named model property it is not saved.
        /// </summary>
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> DocumentationPresent { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> CabinetCondition { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> GasketsAndSeals { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> ScrewsAndFittings { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> DoorSeal { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> CableGlands { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> OtherExternalCables { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> CurtainCondition { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> BeltCondition { get; set; }
    }
}
