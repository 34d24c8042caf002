/*
 * Pairs an equipment type from the service with its translated display text. It also holds a
 * code-side enum obtained by casting the type's Id. The parameterless constructor leaves every
 * value at its default, for example for serialization.
 */
using System;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;

namespace NorreRo.Core.ViewModels
{
    [Serializable]
    public class TranslatableEquipmentTypeViewModel : NotifyPropertyBase
    {
        private string _equipmentTypeTranslation;

        private EquipmentType _equipmentType;

        public TranslatableEquipmentTypeViewModel()
        {
        }

        public TranslatableEquipmentTypeViewModel(EquipmentType equipmentType, string equipmentTypeTranslation)
        {
            EquipmentType = equipmentType;
            // A direct numeric cast, so an Id with no named enum member still produces that number
            // rather than failing.
            MatchingCodeEquipmentType = (PRIRONOR.Certificates.Common.Models.EquipmentType)equipmentType.Id;
            EquipmentTypeTranslation = equipmentTypeTranslation;
        }

        public EquipmentType EquipmentType
        {
            get => _equipmentType;
            set
            {
                _equipmentType = value;
                RaisePropertyChanged(() => EquipmentType);
            }
        }

        /// <summary>
        /// Set only by the second constructor, so assigning EquipmentType later does not update
        /// this value.
        /// </summary>
        public PRIRONOR.Certificates.Common.Models.EquipmentType MatchingCodeEquipmentType { get; private set; }

        public string EquipmentTypeTranslation
        {
            get => _equipmentTypeTranslation;
            set
            {
                _equipmentTypeTranslation = value;
                RaisePropertyChanged(() => EquipmentTypeTranslation);
            }
        }
    }
}
