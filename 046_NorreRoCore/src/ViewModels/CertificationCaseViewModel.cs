/*
 * Keeps the editable list of certification cases for the settings screen. Initialize loads the
 * stored cases from the IArmService found through the service locator and wraps each one in an
 * item view model. The add and delete commands change that list, and Save writes the whole list
 * back in one call. Translations, titrator equipment and the parent's error and message updates
 * come through delegates bound to the parent SettingsViewModel, so each use reads the parent's
 * current state. When an item reports a new case number, this view model raises the change again
 * through its own event.
 */
using ISFS.WPF.Core;
using CommonServiceLocator;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace NorreRo.Core.ViewModels
{
    public class CertificationCaseViewModel : BaseValidatingViewModel
    {
        /// <summary>
        /// These delegates capture the parent rather than copying its values at construction, so
        /// later changes to the parent's translations or equipment are picked up.
        /// </summary>
        private readonly Func<ObservableDictionary<string, string>> _translations;
        private readonly Func<IEnumerable<BaseEquipmentViewModel>> _titratorEquipentSelectionFunction;
        private readonly Action _updateParentErrors;
        private readonly Action _updateParentMessages;

        #region Certification Case Number Changed Event

        public delegate void CertificationCaseNumberUpdatedHandler(string oldCertificationCaseNumber, string newCertificationCaseNumber);
        public event CertificationCaseNumberUpdatedHandler CertificationCaseNumberChanged;

        #endregion

        public CertificationCaseViewModel(SettingsViewModel parent)
        {
            this.CertificationCaseList = new ObservableCollection<CertificationCaseItemViewModel>();
            _titratorEquipentSelectionFunction = () => parent.Equipment.GetTitratorEquipments();
            _translations = () => parent.Translations;
            _updateParentErrors = parent.UpdateParentErrors;
            _updateParentMessages = parent.UpdateParentMessages;

            // Translations has no stored value, so bindings only re-read the parent's dictionary
            // when this notification is raised.
            parent.TranslationsUpdatedHandler += (sender, args) =>
                this.RaisePropertyChanged(() => this.Translations);
            this.AddIsValidListener(parent);
        }

        /// <summary>
        /// A null list counts as having no items; otherwise every item must also be valid.
        /// </summary>
        public override bool IsValid => base.IsValid && (CertificationCaseList == null || CertificationCaseList.All(x => x.IsValid));
        public ObservableCollection<CertificationCaseItemViewModel> CertificationCaseList { get; set; }
        private CertificationCaseItemViewModel _selectedCertificationCase;
        public CertificationCaseItemViewModel SelectedCertificationCase
        {
            set
            {
                _selectedCertificationCase = value;
                this.RaisePropertyChanged(() => SelectedCertificationCase);
            }
            get { return _selectedCertificationCase; }
        }
        public ObservableDictionary<string, string> Translations => _translations();

        private DelegateCommand<CertificationCaseItemViewModel> _deleteCertificationCaseCommand;
        /// <summary>
        /// Both commands are created on first access and the same instance is returned after that.
        /// </summary>
        public DelegateCommand<CertificationCaseItemViewModel> DeleteCertificationCaseCommand => _deleteCertificationCaseCommand ?? (_deleteCertificationCaseCommand = new DelegateCommand<CertificationCaseItemViewModel>(DeleteCertificationCase));
        private DelegateCommand _addCertificationCaseCommand;
        public DelegateCommand AddCertificationCaseCommand => _addCertificationCaseCommand ?? (_addCertificationCaseCommand = new DelegateCommand(AddCertificationCase));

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
            // Flattens the messages of every item into one sequence for the parent to collect.
            return CertificationCaseList.SelectMany(x => x.Messages);
        }
        public List<BaseValidatingViewModel> Children =>
            CertificationCaseList.Select(x => (BaseValidatingViewModel)x).ToList();
        public void Initialize()
        {
            var values = new List<CertificationCase>();
            var service = ServiceLocator.Current.GetInstance<IArmService>();
            values.AddRange(service.GetAllCertificationCases(false));

            // Cases flagged as deleted in storage are skipped. Each kept case gets the
            // number-change handler, so a rename reaches anyone listening to this view model.
            var certs = values.Where(x => !x.IsDeleted);
            foreach (var cert in certs)
            {
                var item = new CertificationCaseItemViewModel(this, cert.CaseNumber, cert.IsDefault, _titratorEquipentSelectionFunction);
                item.CertificationCaseNumberChanged += CertificationCaseNumberChangedHandler;
                this.CertificationCaseList.Add(item);
            }
        }

        public void Save()
        {
            base.Save();

            var savedCertificationCaseList = new List<CertificationCase>();
            var service = ServiceLocator.Current.GetInstance<IArmService>();
            savedCertificationCaseList.AddRange(service.GetAllCertificationCases(false));

            // Left join from the service side: every stored case appears once, paired with the first
            // UI item that started from its number, or with null when that item was removed. Matching
            // uses the original number so a renamed case updates its stored record instead of
            // being seen as deleted plus new.
            var savedCases =
                (from saved in savedCertificationCaseList
                join current in CertificationCaseList on saved.CaseNumber equals current.OriginalCertificationCaseNumber ??
                                                                                 current.CertificationCaseNumber into gj
                select new { Saved = saved, UiItem = gj.FirstOrDefault() }).ToList();

            // UI items not paired with a stored record above. These get a fresh DTO below; the
            // where clause keeps them from duplicating the pairs above.
            var newCases =
                from current in CertificationCaseList
                where !savedCases.Any(x => x.UiItem == current)
                select new { Saved = (CertificationCase)null, UiItem = current };

            List<PRIRONOR.Certificates.Common.ArmService.CertificationCase> values = new List<PRIRONOR.Certificates.Common.ArmService.CertificationCase>();
            // One array carries inserts, updates and deletions. Example: storage holds A and B,
            // and the UI holds A renamed to C plus a new D. The record for A is updated to C, B is
            // flagged deleted, and D gets a new record.
            foreach (var newOrDeleted in savedCases.Concat(newCases).ToList())
            {
                // A stored record is reused rather than rebuilt, so fields that are not set here
                // keep their stored values.
                var dto = newOrDeleted.Saved ?? new CertificationCase();
                if (newOrDeleted.UiItem == null)
                {
                    // A case removed from the UI stays in the array as a deleted, non-default
                    // record, so storage can mark it instead of dropping it.
                    dto.IsDeleted = true;
                    dto.IsDefault = false;
                }
                else
                {
                    dto.IsDeleted = false;
                    dto.IsDefault = newOrDeleted.UiItem.IsDefault;
                    dto.CaseNumber = newOrDeleted.UiItem.CertificationCaseNumber;
                }
                values.Add(dto);
            }
            service.SaveCertificationCases(values.ToArray());
        }

        public void AddNonExistingCertificationCase(IEnumerable<string> certificationCaseNumbers)
        {
            // Left join of the given numbers against the current list on exact, case-sensitive
            // case number. The query keeps numbers with no match that are not blank, and grouping
            // removes repeats. Example: for the input X, X, a blank and A, with A already listed,
            // only X is added, and only once.
            IEnumerable<string> querySyntax =
                certificationCaseNumbers
                .GroupJoin(CertificationCaseList, newCase => newCase, existing => existing.CertificationCaseNumber, (newCase, gj) => new { newCase, gj })
                .SelectMany(a => a.gj.DefaultIfEmpty(), (a, joined) => new { a, joined })
                .Where(a => a.joined == null && !string.IsNullOrWhiteSpace(a.a.newCase))
                .GroupBy(a => a.a.newCase, a => a.a.newCase)
                .Select(g => g.Key);

            // Each number goes through AddCertificationCase, so validation and the list change
            // notification run once for each added case.
            foreach (var missing in querySyntax)
            {
                AddCertificationCase(missing);
            }
        }

        public void UpdateCertificationCaseEquipmentList(string certificationCaseNumber)
        {
            // The match ignores case, unlike the exact match in AddNonExistingCertificationCase.
            // Items with a blank number are never matched, and an unknown number does nothing.
            var caseToUpdate = CertificationCaseList.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.CertificationCaseNumber) && (x.CertificationCaseNumber.Equals(certificationCaseNumber, StringComparison.InvariantCultureIgnoreCase)));
            if (caseToUpdate == null)
            {
                return;
            }
            caseToUpdate.RefreshEquipmentList();
        }


        private void DeleteCertificationCase(CertificationCaseItemViewModel itemViewModel)
        {
            // The removal and revalidation run only if ScreenEventManager invokes this callback
            // after asking the verification question.
            ScreenEventManager.RaiseVerifyChange(
                Translations["CertificationCaseDeleteVerification"],
                () =>
                {
                    this.CertificationCaseList.Remove(itemViewModel);
                    Validate();
                });
        }

        private void AddCertificationCase(string certificationCaseNumber)
        {
            // Null becomes an empty case number, and added cases never start as default.
            CertificationCaseItemViewModel item = new CertificationCaseItemViewModel(this, certificationCaseNumber ?? string.Empty, false, _titratorEquipentSelectionFunction);
            item.CertificationCaseNumberChanged += CertificationCaseNumberChangedHandler;
            this.CertificationCaseList.Add(item);
            // The list is validated right after the add, so the item limit is checked immediately.
            this.ValidateProperty(() => this.CertificationCaseList);
            this.RaisePropertyChanged(() => this.CertificationCaseList);
        }

        private void AddCertificationCase()
        {
            // The add command uses this overload to create a blank case for the user to fill in.
            AddCertificationCase(null);
        }

        private void CertificationCaseNumberChangedHandler(string oldCertificationCaseNumber, string newCertificationCaseNumber)
        {
            // Item renames are passed through unchanged, with the old number first.
            CertificationCaseNumberChanged?.Invoke(oldCertificationCaseNumber, newCertificationCaseNumber);
        }
    }
}
