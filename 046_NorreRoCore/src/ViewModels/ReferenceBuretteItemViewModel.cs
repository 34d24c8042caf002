/*
 * Holds one certified-volume point of a reference burette: a fixed volume percentage, a unit and
 * an editable certified volume. It can copy a saved detail and validate at once, or build a blank
 * point from an order, percentage and unit without validating. Both paths go through the private
 * constructor. That constructor captures the parent equipment view model's error and message
 * callbacks and a translation lookup, so error and message updates are passed up to the parent.
 * GetSaveableEntity turns the point back into a detail for saving.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.ViewModels
{
    public class ReferenceBuretteItemViewModel : BaseValidatingViewModel
    {
        /// <summary>
        /// Read through a delegate, so each access returns the parent's translation dictionary as
        /// it is at that moment rather than one captured at construction.
        /// </summary>
        private readonly System.Func<ObservableDictionary<string,string>> _translations;
        private readonly System.Action _updateParentErrors;
        private readonly System.Action _updateParentMessages;
        private int _order;
        private readonly double _volumePercentage;
        private double? _certifiedVolume;
        private string _unitOfMeasure;

        public ReferenceBuretteItemViewModel(
            BaseEquipmentViewModel viewModel,
            ReferenceBuretteEquipmentDetail equipmentDetail)
            : this(viewModel)
        {
            _order = equipmentDetail.Order;
            _volumePercentage = equipmentDetail.VolumePercentage;
            _certifiedVolume = equipmentDetail.CertifiedVolume;
            _unitOfMeasure = equipmentDetail.UnitOfMeasure;

            // Only the constructor for saved data validates at once; blank points built from order
            // and percentage wait for a later validation.
            Validate();
        }

        public ReferenceBuretteItemViewModel(
            BaseEquipmentViewModel viewModel,
            int order,
            double volumePercentage,
            VolumeUnit volumeUnitOfMeasure)
            : this(viewModel)
        {
            _unitOfMeasure = volumeUnitOfMeasure.GetStringValue();
            _order = order;
            _volumePercentage = volumePercentage;
        }

        private ReferenceBuretteItemViewModel(BaseEquipmentViewModel viewModel)
        {
            _updateParentErrors = viewModel.UpdateParentErrors;
            _updateParentMessages = viewModel.UpdateParentMessages;
            _translations = () => viewModel.ParentViewModel.Translations;

            AddIsValidListener(viewModel);
        }

        public ObservableDictionary<string, string> Translations
        {
            get { return _translations(); }
        }

        public int Order
        {
            get { return _order; }
            private set
            {
                _order = value;
                RaisePropertyChanged(() => Order);
            }
        }

        public double VolumePercentage
        {
            get { return _volumePercentage; }
        }

        public string VolumePercentageFormatted
        {
            // The ##% format multiplies by 100 and rounds, so 0.1 shows as 10% and 1 as 100%.
            get { return _volumePercentage.ToString("##%"); }
        }

        public double? CertifiedVolume
        {
            get { return _certifiedVolume; }
            set
            {
                // An unchanged value raises no notification and does not call
                // OnCertifiedValueChanged.
                if (value == _certifiedVolume)
                    return;

                _certifiedVolume = value;
                OnCertifiedValueChanged();
                RaisePropertyChanged(() => CertifiedVolume);
            }
        }

        public bool HasCertifiedVolume
        {
            get { return (CertifiedVolume != null); }
        }

        public string UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            private set
            {
                _unitOfMeasure = value;
                RaisePropertyChanged(() => UnitOfMeasure);
            }
        }

        public ReferenceBuretteEquipmentDetail GetSaveableEntity()
        {
            // CertifiedVolume must have a value here, since .Value is read directly; order,
            // percentage and unit are passed through unchanged.
            return new ReferenceBuretteEquipmentDetail(Order, _volumePercentage, CertifiedVolume.Value, UnitOfMeasure);
        }

        public override void UpdateParentErrors()
        {
            _updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            _updateParentMessages();
        }

        public override System.Collections.Generic.IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Empty hook that runs after each change of the certified volume and before the property
        /// change is raised; subclasses can override it.
        /// </summary>
        public virtual void OnCertifiedValueChanged()
        {
        }
    }
}
