/*
 * Wraps one certification case together with the equipment that can be chosen for it. Validation
 * messages are gathered from each equipment item, and error and message refresh calls are
 * forwarded through stored delegates. Clone builds an independent copy by cloning every equipment
 * item. ToModel turns the current choice into a CertificationCaseEquipment that carries only the
 * selected items.
 */
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorreRo.Titrator.ViewModels.EquipmentSelection
{
    [Serializable]
    public partial class AvailableCertificationCaseViewModel : BaseValidatingViewModel, ICloneable
    {
        protected readonly Func<TranslationDictionary> _translations;
        private readonly Action _updateParentErrors;
        private readonly Action _updateParentMessages;

        public AvailableCertificationCaseViewModel()
        {
            // Starts with an empty collection so GetChildMessages and ToModel can enumerate it
            // straight away.
            AvailableEquipment = new ObservableCollection<AvailableEquipmentViewModel>();
        }

        /// <summary>
        /// Copies the case number and default flag into a new CertificationCase and clones each
        /// equipment item, so changing selections on the copy leaves the source items untouched.
        /// </summary>
        private AvailableCertificationCaseViewModel(AvailableCertificationCaseViewModel other)
            : this(null,
                   new CertificationCase
                   {
                       CaseNumber = other.CertificationCase,
                       IsDefault = other.IsDefault
                   },
                   null)
        {
            AvailableEquipment = new ObservableCollection<AvailableEquipmentViewModel>(other.AvailableEquipment.Select(x => x.Clone() as AvailableEquipmentViewModel));
        }

        public Func<TranslationDictionary> Translations
        {
            get { return _translations; }
        }

        public string CertificationCase { get; private set; }

        public bool IsDefault { get; set; }

        public ObservableCollection<AvailableEquipmentViewModel> AvailableEquipment { get; set; }

        public override void UpdateParentErrors()
        {
            _updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            _updateParentMessages();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Flattens the Messages of every equipment item into one sequence; with no equipment
            // the result is empty.
            return AvailableEquipment.SelectMany(x => x.Messages);
        }

        public CertificationCaseEquipment ToModel()
        {
            // Only selected items reach the model. For example, three items with two selected give
            // a result holding two converted equipment models, in collection order.
            return new CertificationCaseEquipment(
                CertificationCase,
                AvailableEquipment.Where(x => x.Selected)
                                  .Select(x => x.ToModel()));
        }

        public object Clone()
        {
            return new AvailableCertificationCaseViewModel(this);
        }

        public event EventHandler<EquipmentTypeEventArgs> SelectionChanged;

        private void OnSelectionChanged(EquipmentTypeEventArgs e)
        {
            EventHandler<EquipmentTypeEventArgs> handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
