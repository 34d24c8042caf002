using System;
using System.Linq;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Titrator.ViewModels.EquipmentSelection
{
    public partial class AvailableCertificationCaseViewModel
    {
        /// <summary>
        /// A stored certification case on the selection screen: the registry's equipment assigned to
        /// the case, each row telling the screen when its selection changes. A copy (no screen)
        /// takes its rows from the case it copies.
        /// </summary>
        public AvailableCertificationCaseViewModel(EquipmentSelectionViewModel parent, CertificationCase certificationCase,
            EventHandler<EquipmentTypeEventArgs> selectionChanged)
            : this()
        {
            _translations = () => parent?.Translations ?? new TranslationDictionary();
            _updateParentErrors = () => parent?.UpdateParentErrors();
            _updateParentMessages = () => parent?.UpdateParentMessages();
            CertificationCase = certificationCase.CaseNumber;
            IsDefault = certificationCase.IsDefault;
            if (selectionChanged != null) SelectionChanged += selectionChanged;
            if (parent == null) return;

            foreach (var equipment in ServiceLocator.Current.GetInstance<IArmService>().GetAllEquipment()
                         .Where(x => x.CertificationCases != null && x.CertificationCases.Contains(certificationCase.CaseNumber)))
            {
                var row = new AvailableEquipmentViewModel(this, equipment);
                row.SelectionChanged += (sender, e) => OnSelectionChanged(e);
                AvailableEquipment.Add(row);
            }
        }
    }
}
