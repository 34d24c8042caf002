using CommonServiceLocator;
using NorreRo.Titrator.LookupFiles;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.WPF.MVVM;
using System.Windows;

namespace NorreRo.Titrator.ViewModels.EquipmentSelection
{
	/// <summary>
	///  View Model for EquipmentSelectionView.xaml
	/// </summary>
	[Serializable]
    public sealed class EquipmentSelectionViewModel : TitratorBaseViewModel
	{
		#region Private Variables

		private bool? _configurationChanged;
		private AvailableCertificationCaseViewModel _selectedCertificationCase;

		#endregion Private Variables

		#region Constructors

		/// <summary>
		/// Parameterless constructor needed to implement ICloneable interface
		/// </summary>
		public EquipmentSelectionViewModel()
		{
		}

		public EquipmentSelectionViewModel(ITitratorCertificate certificate, string screenName)
			: base(certificate, screenName)
		{
			// This runs before the OnEntering handler is attached, and RequiredEquipments is still
			// empty here, so selecting the default case during construction updates no required
			// rows.
			InitializeConstructor(screenName);

			// The required equipment depends on the device's model and fitted boards, so it is
			// rebuilt each time the screen is entered rather than once.
			OnEntering += LoadRequiredEquipment;
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// A collection of CaseNumbers which are shown in the CaseNumberTreeView which are from the database
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<AvailableCertificationCaseViewModel>
			CertificationCases { get; set; }

        /// <summary>
        /// A collection of Equipment which are required based on the CaseNumber selected
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<RequiredEquipmentViewModel>
            RequiredEquipments { get; set; }

        /// <summary>
        /// The selected CaseNumber from the drop down list
        /// </summary>
        public AvailableCertificationCaseViewModel SelectedCertificationCase
        {
            get { return _selectedCertificationCase; }
            set
            {
                _selectedCertificationCase = value;
                RaisePropertyChanged(() => SelectedCertificationCase);

                // A null assignment leaves the required rows as they were. Any other case
                // reapplies its selection to them.
                if (_selectedCertificationCase != null)
                {
                    ReloadRequiredEquipmentSelection();
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        public override bool HaveChangesBeenMade<T>(T copy)
		{
			var retValue = base.HaveChangesBeenMade(copy);

			var previousSelection = copy as EquipmentSelectionViewModel;
			if (previousSelection == null)
			{
				// Without a comparable copy the configuration is treated as changed so that Save
				// refreshes the test settings, but this call still reports no changes.
				_configurationChanged = true;
				return false;
			}

			var selection = SelectedCertificationCase;
			var previousCopySelection = previousSelection.SelectedCertificationCase;

			// Both selections are read without a null check, so this comparison expects a selected
			// case on this instance and on the copy.
			retValue |= selection.CertificationCase != previousCopySelection.CertificationCase;
			retValue |= selection.AvailableEquipment.Count(x => x.Selected) !=
						previousCopySelection.AvailableEquipment.Count(x => x.Selected);
			// Counts only equal when every selected item of this case has a (SerialNumber,
			// EquipmentType) match in the copy. Anonymous types compare by value, so a different
			// serial for the same type still counts as a change.
			retValue |=
				selection.AvailableEquipment.Where(x => x.Selected).Select(x => new { x.SerialNumber, x.EquipmentType }).
					Intersect(
						previousCopySelection.AvailableEquipment.Where(x => x.Selected)
							.Select(x => new { x.SerialNumber, x.EquipmentType })).Count() != selection.AvailableEquipment.Count(x => x.Selected);

			_configurationChanged = retValue;
			return retValue;
		}

        /// <summary>
        /// llink the EquipmentSelectionViewModel to the Certificate model instance.
        /// </summary>
        protected override void Save()
        {
            base.Save();

			if (SelectedCertificationCase == null)
			{
				throw new InvalidOperationException("Certification Case cannot be null");
			}

			CurrentCertificate.SelectedCertificationCaseEquipment = SelectedCertificationCase.ToModel();

			// A null flag means HaveChangesBeenMade has not run yet, so the test settings are
			// refreshed then too; only an explicit false skips the refresh.
			if (_configurationChanged != false)
			{
				Processes.TestSettingsInitializer.RefreshTestSettings(this, CurrentCertificate.Device,
					CurrentCertificate.SelectedCertificationCaseEquipment);
			}

			// The snapshot is taken after saving so that the next HaveChangesBeenMade call
			// compares against what was just stored.
			PreviousCopy = this.Clone();
        }

        /// <summary>
        /// A restored screen holds what was saved: the screen, built on the default case, shows the
        /// stored case (found by its case number) with the stored equipment (by its number) chosen,
        /// and the snapshot lets its next save compare with it, so the test procedures (and their
        /// readings) are rebuilt only when the selection changes.
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);
            var stored = CurrentCertificate.SelectedCertificationCaseEquipment;
            var storedCase = CertificationCases.FirstOrDefault(x => x.CertificationCase == stored.CertificationCase?.CaseNumber);
            if (storedCase != null)
            {
                SelectedCertificationCase = storedCase;
                // Only the rows that differ from the stored selection are set, so each raises one change.
                foreach (var row in storedCase.AvailableEquipment.Where(x => x.Selected != stored.Equipments.Any(e => e.Equipment.EquipmentNumber == x.SerialNumber)))
                    row.Selected = !row.Selected;
            }
            PreviousCopy = this.Clone();
        }

        #endregion Public Methods

        #region Private Methods

		/// <summary>
		/// Common operations to the constructors of the view-level object
		/// </summary>
		private void InitializeConstructor(string screenName)
		{
			Header = new TitratorGenericHeaderViewModel(this, screenName);
			Footer = new TitratorGenericFooterViewModel(this);

			RequiredEquipments = new System.Collections.ObjectModel.ObservableCollection<RequiredEquipmentViewModel>();
			// Get Stored Certification Cases
			CertificationCases = new System.Collections.ObjectModel.ObservableCollection<AvailableCertificationCaseViewModel>(GetStoredCertificationCases());

			SelectedCertificationCase = GetDefaultCertificationCaseViewModel(CertificationCases);
		}

		/// <summary>
		/// retrieve the list of stored Certification Cases from the Certification Repository database table
		/// and transform resulting list of models into a list of vm objects
		/// </summary>
		/// <returns></returns>
		private IEnumerable<AvailableCertificationCaseViewModel> GetStoredCertificationCases()
		{
			return
				ServiceLocator.Current.GetInstance<IArmService>().GetAllCertificationCases(true)
					.Where(item => !item.IsDeleted).OrderBy(item => item.IsDefault).ThenBy(item => item.CaseNumber)
					.Select(item => new AvailableCertificationCaseViewModel(this, item, EquipmentSelectionChangedHandler));
		}

		/// <summary>
		/// Looks in the list of available Certification Cases to find the Default Certification Case.
		/// </summary>
		/// <returns>
		/// If Certification Cases do not exists, a new instance of AvailableCertificationCaseViewModel is returned.
		/// </returns>
		private AvailableCertificationCaseViewModel GetDefaultCertificationCaseViewModel(
			IList<AvailableCertificationCaseViewModel> certificationCases)
		{
			var retval = certificationCases.FirstOrDefault(x => x.IsDefault);
			if (retval != null)
			{
				return retval;
			}
			if (certificationCases.Any() == false)
			{
				// When no cases are stored, an empty placeholder is returned so that
				// SelectedCertificationCase is not null at startup.
				return new AvailableCertificationCaseViewModel();
			}
			retval = certificationCases.First();
			return retval;
		}

		private void LoadRequiredEquipment()
		{
			// Clear followed by AddRange drops rows from an earlier visit, and the reload
			// afterwards reapplies the current case's selection to the new rows.
			RequiredEquipments.Clear();
			RequiredEquipments.AddRange(GetRequiredEquipmentViewModels());
			ReloadRequiredEquipmentSelection();
		}

		private IEnumerable<RequiredEquipmentViewModel> GetRequiredEquipmentViewModels()
		{
			var equipments =
				TitratorEquipmentRequirements.GetRequiredEquipment(CurrentCertificate.Device.Model,
					CurrentCertificate.Device.InterchangeableBoardDetails.Select(x => x.InterchangeableBoardType.ToString()));

			// Equipment is first matched on model name plus BuretteType. Only when nothing matches
			// are entries kept whose SubType is blank, so sub-type entries and generic entries are
			// never mixed.
			var subType = CurrentCertificate.Device.BuretteType;
			// first try to find the equipment for only this part of the model name
			var ordered =
				equipments.Where(
					e =>
						e.Models.Any(m => string.Equals(m.ModelName, CurrentCertificate.Device.Model) &&
										  string.Equals(m.SubType, subType, StringComparison.InvariantCultureIgnoreCase)) ||
						e.OptionalModels.Any(m => string.Equals(m.ModelName, CurrentCertificate.Device.Model) &&
												  string.Equals(m.SubType, subType, StringComparison.InvariantCultureIgnoreCase))).ToList();
			if (ordered.Any())
			{
				equipments = ordered;
			}
			else // then by the whole model name if no special equipment based on BuretteType
			{
				equipments =
					equipments.Where(
						e =>
							e.Models.Any(m => string.Equals(m.ModelName, CurrentCertificate.Device.Model) &&
											  string.IsNullOrWhiteSpace(m.SubType)) ||
							e.OptionalModels.Any(m => string.Equals(m.ModelName, CurrentCertificate.Device.Model) &&
													  string.IsNullOrWhiteSpace(m.SubType))).ToList();
			}

			// Entries that share EquipmentType, ReplaceWith and optional status become one row.
			// For example, two entries for the same type and replacement from different boards
			// give a single RequiredEquipmentViewModel.
			var orderedList =
				equipments.Select(
					item =>
						new
						{
							item,
							modelInOptional =
							item.OptionalModels.Any(
								m => string.Equals(m.ModelName, CurrentCertificate.Device.Model, StringComparison.InvariantCultureIgnoreCase))
						})
					.GroupBy(d => new { d.item.EquipmentType, d.item.ReplaceWith, d.modelInOptional }, d => d.item)
					.Select(g => new RequiredEquipmentViewModel(this, g.Key.EquipmentType, g.Key.ReplaceWith, g.Key.modelInOptional))
					.OrderBy(x => x.TranslatedEquipmentType);

			return orderedList;
		}

		private void EquipmentSelectionChangedHandler(object sender, EquipmentTypeEventArgs e)
		{
			EquipmentSelectionChanged(e.EquipmentType);
		}

        /// <summary>
        /// If single selection this method will check to see if something needs to be [de]checked because
        /// selection / deselection makes something else mandatory.
        /// </summary>
        private void EquipmentSelectionChanged(EquipmentType equipmentType)
        {
            // Looked up before the null check, and it may be null when no required row has this
            // type. The ReplaceWith loop below still runs in that case.
            var equipment = RequiredEquipments.FirstOrDefault(re => re.EquipmentType == equipmentType);

            if (SelectedCertificationCase == null)
            {
                return;
            }

            var selected = SelectedCertificationCase.AvailableEquipment.Where(s => s.Selected).Select(s => s.EquipmentType).ToList();

            if (equipment != null)
            {
                equipment.ChangeEquipmentSelection(selected.Any(x => x == equipmentType), selected);
            }

            // Rows that can be replaced by this type must have their required state rechecked
            // against the full current selection.
            foreach (var item in RequiredEquipments.Where(item => item.ReplaceWith.Contains(equipmentType)))
            {
                item.SetRequired(selected);
            }

			this.ValidateProperty(() => RequiredEquipments);
        }

		private void ReloadRequiredEquipmentSelection()
		{
			if (SelectedCertificationCase == null)
			{
				return;
			}

			// Each available item is replayed, whether selected or not, so deselected types also
			// clear the state of rows that depend on them.
			foreach (var item in SelectedCertificationCase.AvailableEquipment)
			{
				EquipmentSelectionChanged(item.EquipmentType);
			}
		}
		#endregion Private Methods
	}
}
