/*
 * Popup state for adding one weight to a weight set. It shows the parent set's nominals and
 * preselects the nominal the parent offers as next. It also tells whether the new entry may be a
 * weight basket.
 */
using PRIRONOR.Certificates.Common.Models;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorreRo.Core.ViewModels
{
    public class AddWeightPopupViewModel : PopupBaseViewModel
    {
        public AddWeightPopupViewModel(WeightSetViewModel parentWeightSet)
        {
            ParentWeightSet = parentWeightSet;
            // The nominal is preselected once, at construction. Later changes to the parent do not
            // move this selection.
            SelectedNominal = parentWeightSet.GetNextNominal();
        }

        public ObservableCollection<NominalDisplayViewModel> AvailableNominals
        {
            get
            {
                // This returns the parent's own collection, so additions or removals made there
                // appear here without a notification from this class.
                return ParentWeightSet.AvailableNominals;
            }
        }

        public WeightSetViewModel ParentWeightSet { get; set; }

        private NominalDisplayViewModel _selectedNominal;
        public NominalDisplayViewModel SelectedNominal
        {
            get { return _selectedNominal; }
            set
            {
                _selectedNominal = value;
                RaisePropertyChanged(() => SelectedNominal);
            }
        }


        private bool _IsWeightBasket;
        public bool IsWeightBasket
        {
            get { return _IsWeightBasket; }
            set
            {
                // The notification is raised only on an actual change.
                if (value != _IsWeightBasket)
                {
                    _IsWeightBasket = value;
                    RaisePropertyChanged("IsWeightBasket");
                }
            }
        }

        public bool IsWeightSet
        {
            get
            {
                // True only for an OIML weight-basket parent none of whose details is a basket
                // yet. Any other parent gives false. The value is recomputed on every read and
                // raises no change notification.
                if (ParentWeightSet.IsOIMLWeightBasket)
                    return !ParentWeightSet.Details.Any(d => d.IsWeightBasket);
                else
                    return false;
            }
        }

        public override string TranslationName
        {
            get
            {
                return "Settings";
            }
        }
    }
}
