/*
 * Edits a reference burette equipment record: the burette type, volume, uncertainty and
 * serial-on-glass flag, plus a list of certified-volume points and an optional list of uncertainty
 * points. Loading reads saved details or falls back to default points. Saving serializes both
 * lists back into the equipment's Details XML. Changing the burette type reshapes the volume list
 * to three points for DispenSix and to four for any other type, and carries entered certified
 * volumes over by percentage. Validity checks and child messages include the uncertainty list only
 * once any of its items holds a certified volume.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.WPF.MVVM;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    public class ReferenceBuretteViewModel : BaseTitratorEquipmentViewModel
    {
        private string _buretteType;
        private double? _volume;
        private double? _uncertainty;
        private bool _isSerialNoOnGlass;

        public ReferenceBuretteViewModel(EquipmentViewModel viewModel, Equipment equipment)
            : base(viewModel, equipment)
        {
            // Missing saved details fall back to an empty details object instead of stopping the
            // load.
            var equipmentDetails = (GetTitratorEquipment(equipment) as ReferenceBuretteEquipment).Details 
                ?? new ReferenceBuretteEquipmentDetails();

            Details = new ObservableCollection<ReferenceBuretteItemViewModel>(
                equipmentDetails.VolumeItems.Select(x => new ReferenceBuretteItemViewModel(this, x)));

            // Null uncertainty items mean none were saved, so the three default points at 10%, 50%
            // and 100% are used instead.
            var uncertaintiesList = equipmentDetails.UncertaintyItems?.Select(x => new UncertaintyReferenceBuretteItemViewModel(this, x))
                ?? GetDefaultUncertaintyValues();

            UncertaintyList = new ObservableCollection<UncertaintyReferenceBuretteItemViewModel>(uncertaintiesList);

            // BuretteType must be set before Volume, because its setter may rebuild Details and
            // set Volume to 50 or null; the assignment that follows then restores the saved
            // volume.
            BuretteType = equipment.BuretteType;
            Volume = equipment.BuretteVolume;
            Uncertainty = equipment.Uncertainty;
            IsSerialNoOnGlass = equipment.ReferenceBuretteIsSerialNoOnGlass;

            // Validates once all fields are loaded; the constructor for a new record does not
            // validate.
            Validate();
        }

        public ReferenceBuretteViewModel(
            EquipmentViewModel viewModel,
            EquipmentType equipmentType,
            bool editingAllowed)
            : base(viewModel, equipmentType, editingAllowed)
        {
            // A new record starts with four volume points at 10%, 30%, 50% and 100%, and no
            // burette type is set.
            Details = new ObservableCollection<ReferenceBuretteItemViewModel>(GetDefaultValues());
            UncertaintyList = new ObservableCollection<UncertaintyReferenceBuretteItemViewModel>(GetDefaultUncertaintyValues());
        }

        public ObservableCollection<ReferenceBuretteItemViewModel> Details { get; set; }

        public ObservableCollection<UncertaintyReferenceBuretteItemViewModel> UncertaintyList { get; set; }

        public override bool IsValid
        {
            get 
            {
                // Uncertainty items count toward validity only when at least one has a certified
                // volume, so a fully blank uncertainty list is allowed.
                return base.IsValid 
                    && Details.All(x => x.IsValid) 
                    && (!IsAnyUncertaintyListItemPopulated || UncertaintyList.All(x => x.IsValid));
            }
        }

        public string BuretteType
        {
            get { return _buretteType; }
            set
            {
                if (value == _buretteType)
                    return;

                _buretteType = value; 
                // The notification is raised before Details is reshaped, and an unchanged type
                // skips both steps.
                RaisePropertyChanged(() => BuretteType);
                OnBuretteTypeChanged();
            }
        }

        public double? Volume
        {
            get { return _volume; }
            set
            {
                _volume = value; 
                RaisePropertyChanged(() => Volume);
            }
        }

        public double? Uncertainty
        {
            get { return _uncertainty; }
            set
            {
                _uncertainty = value; 
                RaisePropertyChanged(() => Uncertainty);
            }
        }

        public bool IsSerialNoOnGlass
        {
            get { return _isSerialNoOnGlass; }
            set
            {
                if (value == _isSerialNoOnGlass)
                    return;

                _isSerialNoOnGlass = value; 
                RaisePropertyChanged(() => IsSerialNoOnGlass);
            }
        }

        public override bool SerialNumberRequired
        {
            get { return true; }
        }

        public override bool CertificateNumberRequired
        {
            get { return true; }
        }

        public override bool SupplierRequired
        {
            get { return false; }
        }

        public bool IsAnyUncertaintyListItemPopulated
        {
            get { return UncertaintyList != null && UncertaintyList.Any(i => i.HasCertifiedVolume); }
        }

        public override Equipment GetSaveableEntity()
        {
            var equipment = base.GetSaveableEntity();

            var details = new ReferenceBuretteEquipmentDetails
            {
                VolumeItems = Details.Select(x => x.GetSaveableEntity()).ToArray(),
                UncertaintyItems = GetSaveableUncertaintyItems().ToArray()
            };

            // Both lists are serialized together into the single Details XML string.
            equipment.Details = details.Serialize().InnerXml;
            equipment.BuretteType = BuretteType;
            // A missing volume or uncertainty is saved as 0.
            equipment.BuretteVolume = Volume ?? 0;
            equipment.Uncertainty = Uncertainty ?? 0;
            equipment.ReferenceBuretteIsSerialNoOnGlass = IsSerialNoOnGlass;

            return equipment;
        }

        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                // Union also drops duplicates under element equality; uncertainty items are left
                // out while none is populated, in line with IsValid.
                return Details.Select(x => (BaseValidatingViewModel) x)
                    .Union(GetValidUncertaintyItems().Select(x => (BaseValidatingViewModel) x))
                    .ToList();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Details.SelectMany(x => x.Messages)
                .Union(GetValidUncertaintyItems().SelectMany(x => x.Messages));
        }

        public override IEnumerable<BaseTitratorEquipmentViewModel> GetAlreadyDefinedEquipment()
        {
            return ParentViewModel.BuretteEquipment;
        }

        private void OnBuretteTypeChanged()
        {
            // Case is ignored, so dispensix also counts as DispenSix.
            if (string.Equals(BuretteType, "DispenSix", System.StringComparison.InvariantCultureIgnoreCase))
            {
                // DispenSix drops the 30% point and keeps 10%, 50% and 100%. The list is rebuilt
                // only when its count differs, but Volume is set to 50 either way.
                if (Details.Count != 3)
                {
                    // The old items are copied to a list before Clear, because
                    // GetNewVolumesBasedOn is lazy and reads them while Details is being refilled.
                    var oldDetails = Details.ToList();
                    Details.Clear();

                    Details.AddRange(GetNewVolumesBasedOn(oldDetails, false));
                }

                Volume = 50;
            }
            else
            {
                // Any other type, null included, needs four points. Volume is cleared only when
                // the list is actually rebuilt, so switching between two four-point types keeps
                // it.
                if (Details.Count != 4)
                {
                    var oldDetails = Details.ToList();
                    Details.Clear();

                    Details.AddRange(GetNewVolumesBasedOn(oldDetails));

                    Volume = null;
                }
            }    
        }

        private IEnumerable<ReferenceBuretteItemViewModel> GetDefaultValues()
        {
            var orderIndex = 1;
            yield return new ReferenceBuretteItemViewModel(this, orderIndex, 0.1, VolumeUnit.Liters);
            yield return new ReferenceBuretteItemViewModel(this, ++orderIndex, 0.3, VolumeUnit.Liters);
            yield return new ReferenceBuretteItemViewModel(this, ++orderIndex, 0.5, VolumeUnit.Liters);
            yield return new ReferenceBuretteItemViewModel(this, ++orderIndex, 1, VolumeUnit.Liters);
        }

        private IEnumerable<UncertaintyReferenceBuretteItemViewModel> GetDefaultUncertaintyValues()
        {
            var orderIndex = 1;
            yield return new UncertaintyReferenceBuretteItemViewModel(this, orderIndex, 0.1, VolumeUnit.Liters);
            yield return new UncertaintyReferenceBuretteItemViewModel(this, ++orderIndex, 0.5, VolumeUnit.Liters);
            yield return new UncertaintyReferenceBuretteItemViewModel(this, ++orderIndex, 1, VolumeUnit.Liters);
        }

        /// <summary>
        /// Builds fresh points numbered from 1 and copies each certified volume from the old point
        /// whose percentage is almost equal; a percentage that had no old point gets null. For
        /// example, going from DispenSix back to four points gives the new 30% point no certified
        /// volume.
        /// </summary>
        private IEnumerable<ReferenceBuretteItemViewModel> GetNewVolumesBasedOn(
            List<ReferenceBuretteItemViewModel> prev,
            bool withThirtyPercentage = true)
        {
            var orderIndex = 1;
            yield return new ReferenceBuretteItemViewModel(this, orderIndex, 0.1, VolumeUnit.Liters)
            {
                CertifiedVolume = prev.FirstOrDefault(i => i.VolumePercentage.AlmostEqual(0.1))?.CertifiedVolume
            };
            if (withThirtyPercentage)
            {
                yield return new ReferenceBuretteItemViewModel(this, ++orderIndex, 0.3, VolumeUnit.Liters)
                {
                    CertifiedVolume = prev.FirstOrDefault(i => i.VolumePercentage.AlmostEqual(0.3))?.CertifiedVolume
                };
            }
            yield return new ReferenceBuretteItemViewModel(this, ++orderIndex, 0.5, VolumeUnit.Liters)
            {
                CertifiedVolume = prev.FirstOrDefault(i => i.VolumePercentage.AlmostEqual(0.5))?.CertifiedVolume
            };
            yield return new ReferenceBuretteItemViewModel(this, ++orderIndex, 1, VolumeUnit.Liters)
            {
                CertifiedVolume = prev.FirstOrDefault(i => i.VolumePercentage.AlmostEqual(1))?.CertifiedVolume
            };
        }
    
        protected IEnumerable<ReferenceBuretteItemViewModel> GetValidUncertaintyItems()
        {
            // Returns nothing while no uncertainty item has a certified volume, so blank
            // uncertainty points are neither saved, treated as children nor reported.
            return IsAnyUncertaintyListItemPopulated ? UncertaintyList.AsEnumerable() : Enumerable.Empty<ReferenceBuretteItemViewModel>();
        }

        protected IEnumerable<ReferenceBuretteEquipmentDetail> GetSaveableUncertaintyItems()
        {
            return GetValidUncertaintyItems().Select(x => x.GetSaveableEntity());
        }

        /// <summary>
        /// Wraps the stored equipment so that the constructor can read its burette-specific
        /// Details.
        /// </summary>
        protected override TitratorEquipmentBase GetTitratorEquipment(Equipment equipment)
        {
            return new ReferenceBuretteEquipment(equipment);
        }

        protected override TitratorEquipmentBase GetTitratorEquipment()
        {
            return new ReferenceBuretteEquipment();
        }
    }
}
