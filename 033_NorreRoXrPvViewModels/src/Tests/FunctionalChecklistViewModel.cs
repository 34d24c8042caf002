/*
 * Holds the functional checklist answers, one pass/fail list item per check.
 * ChecklistTestViewModel copies them to and from the certificate's FunctionalChecklist model by
 * matching property names.
 */
#region

using FluentValidation;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.XrPv.XrPvEnums;
using PRIRONOR.Certificates.Common.Models;

#endregion

namespace NorreRo.XrPv.ViewModels.Tests
{
    public class FunctionalChecklistViewModel : XrPvBaseReadingViewModel<ChecklistTestViewModel>
    {
        /// <summary>
        /// Takes the owning checklist step, which creates this child and then calls AttachToParent
        /// on it.
        /// </summary>
        public FunctionalChecklistViewModel(ChecklistTestViewModel testViewModel)
            : base(testViewModel)
        {
        }

        /// <summary>
        /// Renaming a property here stops it being copied unless the model's property is renamed
        /// too. Every property keeps the EnumListItem&lt;PassFailOptions&gt; type, so the parent's
        /// PassAllForType reaches it by reflection.
        /// </summary>
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> BeltTrackingTest { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> ConveyorSpeedAdjustments { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> ThroughputSpeed { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> ProductSpacing { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> Reject1Operation { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> Reject2Operation { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> Reject3Operation { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> Reject4Operation { get; set; }


        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> BinFullSensor { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> PackSensor { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> LowAirPressureSensor { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> Encoder { get; set; }
        public PRIRONOR.Certificates.Common.Models.EnumListItem<PassFailOptions> SoftwareConnectivity { get; set; }

    }
}
