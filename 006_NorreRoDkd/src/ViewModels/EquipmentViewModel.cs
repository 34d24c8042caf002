/*
 * Builds the equipment screen of a certificate, where the user picks weight sets and, for dryer
 * devices, a thermometer. InitializeViewModel loads both lists from the equipment service, narrows
 * the weight classes the device allows, and applies the primary and favorite defaults. Restore
 * then lays the certificate's stored choice over those defaults, so it has to run after
 * initialization. Each tick passes through UseWeightChecked, which recomputes availability, order
 * and the CMV flags, and then checks every default test load against the selection. Save writes
 * the selection, the matching capabilities and the favorite flags back out, and keeps a clone as
 * the baseline for change detection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using FluentValidation.Results;
using ISFS.WPF.Core;
using CommonServiceLocator;
using NorreRo.Core;
using NorreRo.Core.LookupFiles;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.Models;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System.Xml.Serialization;

namespace NorreRo.Dkd.ViewModels
{
    public sealed class EquipmentViewModel : DkdBaseViewModel
    {
        /// <summary>
        /// These services are resolved through the properties further down on first use and stay
        /// null until then.
        /// </summary>
        private IWeightUnitConversion _conversion;
        private IWeightSelection _weightSelection;
        private IEccentricityCalculations _eccentricityCalcs;
        private IErrorOfIndicationCalculations _errorOfIndicationCalculations;
        private IRepeatabilityCalculations _repeatabilityCalculations;

        private bool _useCmv;
        private bool _useCmvEnabled;
        private bool _weightSelectionValid;
        private Visibility _thermometerVisibility;
        /// <summary>
        /// Cache filled the first time RequiredDefaultTestLoads is read; InitializeViewModel sets
        /// it back to null so the loads are rebuilt for the current certificate.
        /// </summary>
        private IList<double> _requiredDefaultTestLoads;

        private DelegateCommand<WeightSetViewModel> _useWeightCheckedCommand;
        /// <summary>
        /// The command is created on first access and reused after that, so every binding gets the
        /// same instance.
        /// </summary>
        public DelegateCommand<WeightSetViewModel> UseWeightCheckedCommand => _useWeightCheckedCommand ?? (_useWeightCheckedCommand = new DelegateCommand<WeightSetViewModel>(UseWeightChecked));

        private DelegateCommand<ThermometerViewModel> _useThermometerCheckedCommand;
        public DelegateCommand<ThermometerViewModel> UseThermometerCheckedCommand => _useThermometerCheckedCommand ?? (_useThermometerCheckedCommand = new DelegateCommand<ThermometerViewModel>(UseThermometerChecked));

        private DelegateCommand<WeightSetViewModel> _primaryWeightCommand;
        /// <summary>
        /// Routes to PrimaryWeightSelected, which makes the given row the only primary set.
        /// </summary>
        public DelegateCommand<WeightSetViewModel> PrimaryWeightCommand => _primaryWeightCommand ?? (_primaryWeightCommand = new DelegateCommand<WeightSetViewModel>(PrimaryWeightSelected));

        #region .Ctor

        /// <summary>
        /// Creates no header, footer or collections; only the certificate constructor sets those
        /// up.
        /// </summary>
        public EquipmentViewModel()
        {

        }
        /// <summary>
        /// Both lists start empty and are filled later by InitializeViewModel; the header's option
        /// area is collapsed on this screen.
        /// </summary>
        public EquipmentViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new DkdCertificateHeaderViewModel(this, screenName) { OptionVisibility = Visibility.Collapsed };
            Footer = new DkdGenericFooterViewModel(this);

            AvailableWeights = new ObservableCollection<WeightSetViewModel>();
            AvailableThermometers = new ObservableCollection<ThermometerViewModel>();
        }

        #endregion
        /// <summary>
        /// Each service comes from Proxy.Current on first access and is kept for the life of this
        /// view model.
        /// </summary>
        public IWeightUnitConversion Conversion => _conversion ?? (_conversion = Proxy.Current.Get<IWeightUnitConversion>());
        public IWeightSelection WeightSelection => _weightSelection ?? (_weightSelection = Proxy.Current.Get<IWeightSelection>());
        public IEccentricityCalculations EccentricityCalcs => _eccentricityCalcs ?? (_eccentricityCalcs = Proxy.Current.Get<IEccentricityCalculations>());
        public IErrorOfIndicationCalculations ErrorOfIndicationCalculations => _errorOfIndicationCalculations ?? (_errorOfIndicationCalculations = Proxy.Current.Get<IErrorOfIndicationCalculations>());
        public IRepeatabilityCalculations RepeatabilityCalculations => _repeatabilityCalculations ?? (_repeatabilityCalculations = Proxy.Current.Get<IRepeatabilityCalculations>());

        #region Save & Restore

        #region .Save

        /// <summary>
        /// Copies the screen's choices into the certificate, rebuilds its capability list from the
        /// service, stores favorites, and snapshots this view model for HaveChangesBeenMade.
        /// </summary>
        protected override void Save()
        {
            // A thermometer is stored only for dryer devices; for other devices
            // SelectedThermometer is left unchanged.
            if (CurrentCertificate.Device.IsDryer)
            {
                var thermometers = from x in AvailableThermometers where x.UseThermometer select x.Model;
                // If several thermometers are ticked, the first one in list order is the one
                // stored, and LoadDetails fills its details before saving.
                CurrentCertificate.SelectedThermometer = thermometers.Select(t => t).FirstOrDefault();

                if (CurrentCertificate.SelectedThermometer != null)
                {
                    CurrentCertificate.SelectedThermometer.LoadDetails();
                }
            }

            CurrentCertificate.UseCmv = UseCmv;

            // The projection copies IsPrimary and Order from each ticked row into its model. It
            // runs only when ToList enumerates it, so only the models of selected sets are
            // changed.
            var result = AvailableWeights.Where(x => x.UseWeight).Select(x =>
                {
                    x.Model.IsPrimary = x.IsPrimary;
                    x.Model.Order = x.Order;
                    return x.Model;
                });

            CurrentCertificate.SelectedWeights = result.ToList();

            // Plain lists of equipment numbers, kept so that HaveChangesBeenMade can compare them
            // with PreviousCopy.
            SelectedWeights = AvailableWeights.Where(x => x.UseWeight).Select(x => x.EquipmentNumber).ToList();
            SelectedThermometers = AvailableThermometers.Where(x => x.UseThermometer).Select(x => x.EquipmentNumber).ToList();

            // The capability list is rebuilt from scratch on each save; if the service returns
            // none, it stays empty.
            CurrentCertificate.BestMeasurementCapabilities.Clear();
            var armService = ServiceLocator.Current.GetInstance<IArmService>();
            var capabilities = armService.GetAllBestMeasurementCapabilitys();
            if (capabilities.Length > 0)
            {
                // Only the class of the first ticked set is used, compared without regard to case.
                // When nothing is ticked the class is null, string.Equals returns false, and no
                // capability is added.
                var selectedWeightClass = (from x in AvailableWeights where x.UseWeight select x.Class).FirstOrDefault();
                foreach (var item in capabilities.Where(cap => cap.WeightClass.Name.Equals(selectedWeightClass, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // Values from the service are cast to double for the certificate's Bmc
                    // entries.
                    var newItem = new Bmc
                    {
                        Coefficient = (double)item.Coefficient,
                        Maximum = (double)item.Maximum,
                        ServiceProviderName = item.ServiceProvider
                    };

                    CurrentCertificate.BestMeasurementCapabilities.Add(newItem);
                }
            }

            // Every available set gets an entry, true only when it is ticked and UseSaveForFuture
            // is set, so saving with that flag off clears every favorite. Two rows with the same
            // Id would make Dictionary.Add throw.
            Dictionary<long, bool> weighsetsFavorite = new Dictionary<long, bool>();
            AvailableWeights.ForEach(x =>
                                         {
                                             weighsetsFavorite.Add(x.Id, x.UseWeight && UseSaveForFuture);
                                             return;
                                         });

            armService.SaveFavoriteEquipment(weighsetsFavorite);

            // The clone is the baseline that later HaveChangesBeenMade calls compare against.
            PreviousCopy = this.Clone();
        }
        #endregion

        #region .Restore
        /// <summary>
        /// Runs the base restore, then replaces the initialization defaults with the thermometer
        /// and weight sets stored in the certificate, and refreshes validation.
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);
            // A null stored thermometer, or a stored number not found in the list, leaves the
            // initialization's choice in place.
            if (CurrentCertificate.SelectedThermometer != null)
            {
                var t = AvailableThermometers.Where(t_ => t_.EquipmentNumber.Equals(CurrentCertificate.SelectedThermometer.EquipmentNumber, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if (t != null)
                {
                    // The stored one replaces what initialization checked (the registry's primary), as the weights below.
                    AvailableThermometers.ForEach(x => x.UseThermometer = false);
                    t.UseThermometer = true;
                }
            }

            // Every ticked or primary row is cleared first, and UseWeightChecked runs for each
            // one, so availability falls back to the class-only rule once nothing is ticked.
            if (CurrentCertificate.SelectedWeights != null)
            {
                var unsetWeights = AvailableWeights.Where(x => x.UseWeight || x.IsPrimary);
                foreach (var weightSetViewModel in unsetWeights)
                {
                    weightSetViewModel.UseWeight = false;
                    weightSetViewModel.IsPrimary = false;
                    UseWeightChecked(weightSetViewModel);
                }

                // Upper-casing both keys makes the match ignore case. Stored weights with no
                // available row are dropped, and a duplicate number on either side produces one
                // match per pair.
                var matchedSelectedWeights = from available in AvailableWeights
                                             join selected in CurrentCertificate.SelectedWeights on
                                                 available.EquipmentNumber.ToUpperInvariant()
                                                 equals selected.EquipmentNumber.ToUpperInvariant()
                                             select new { AvailableWeight = available, selected.IsPrimary, selected.Order };

                foreach (var selectedWeight in matchedSelectedWeights)
                {
                    selectedWeight.AvailableWeight.UseWeight = true;
                    selectedWeight.AvailableWeight.Order = selectedWeight.Order; // set before IsPrimary to avoid issues when reordering.
                    selectedWeight.AvailableWeight.IsPrimary = selectedWeight.IsPrimary;
                    // This call gives the row a new Order of the highest ticked Order plus one,
                    // counting the row itself. For example, a stored Order of 1 on the first match
                    // becomes 2. It also sets IsPrimary when this is the only ticked row.
                    UseWeightChecked(selectedWeight.AvailableWeight);
                }
            }


            // Set to true whatever the selection, overriding the value SelectedWeightsUpdated
            // computed during the calls above.
            WeightSelectionValid = true;
            // Assigned after UpdateCmv has run inside UseWeightChecked, so the stored value wins
            // over the one UpdateCmv chose.
            UseCmv = CurrentCertificate.UseCmv;

            ValidateProperty(() => AvailableWeights);
            RaisePropertyChanged(() => WeightSetSelectionValid);
            ValidateProperty(() => WeightSetSelectionValid);
            RaisePropertyChanged(() => PrimaryWeightSetSelectionValid);
            ValidateProperty(() => PrimaryWeightSetSelectionValid);
            ValidateProperty(() => WeightSelectionValid);

        }
        #endregion
        #endregion


        /// <summary>
        /// Combines the base result with the thermometer list, the weight list and UseCmv. Lists
        /// are compared by count and membership, so ["A","B"] against ["B","A"] counts as
        /// unchanged. A copy of another type returns false even if the base found changes.
        /// </summary>
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            var result = base.HaveChangesBeenMade(copy);

            if (!(copy is EquipmentViewModel tCopy)) return false;

            result |= SelectedThermometers.Count != tCopy.SelectedThermometers.Count;
            result |= SelectedThermometers.Any(x => !tCopy.SelectedThermometers.Contains(x));
            result |= UseCmv != tCopy.UseCmv;
            result |= SelectedWeights.Count != tCopy.SelectedWeights.Count;
            result |= SelectedWeights.Any(x => !tCopy.SelectedWeights.Contains(x));

            return result;
        }

        public bool UseCmv { get { return _useCmv; } set { _useCmv = value; RaisePropertyChanged(() => UseCmv); } }

        /// <summary>
        /// Set by UpdateCmv to tell the view whether the user may toggle UseCmv.
        /// </summary>
        public bool UseCmvEnabled { get { return _useCmvEnabled; } set { _useCmvEnabled = value; RaisePropertyChanged(() => UseCmvEnabled); } }

        /// <summary>
        /// True when at least one set is ticked, as computed in SelectedWeightsUpdated, and forced
        /// to true by Restore.
        /// </summary>
        public bool WeightSelectionValid { get { return _weightSelectionValid; } set { _weightSelectionValid = value; RaisePropertyChanged(() => WeightSelectionValid); } }

        public List<string> SelectedWeights { get; set; }

        public List<string> SelectedThermometers { get; set; }

        public ObservableCollection<WeightSetViewModel> AvailableWeights { get; set; }

        public ObservableCollection<ThermometerViewModel> AvailableThermometers { get; set; }

        /// <summary>
        /// Recomputed on every read, so the view sees a new value only when SelectedWeightsUpdated
        /// or Restore raises the change.
        /// </summary>
        public bool WeightSetSelectionValid => AvailableWeights.Any(w => w.UseWeight);

        public bool PrimaryWeightSetSelectionValid => AvailableWeights.Any(w => w.IsPrimary);

        /// <summary>
        /// Devices that are not dryers always count as valid, since they need no thermometer.
        /// </summary>
        public bool ThermometerSelectionValid => CurrentCertificate.Device.IsDryer ? AvailableThermometers.Any(w => w.UseThermometer) : true;

        /// <summary>
        /// Starts with five classes in InitializeViewModel and is then narrowed by capabilities or
        /// replaced under verification tolerance.
        /// </summary>
        public ObservableCollection<string> AllowedWeightSetClasses { get; set; }

        public Visibility ThermometerVisibility { get { return _thermometerVisibility; } set { _thermometerVisibility = value; RaisePropertyChanged(() => ThermometerVisibility); } }

        /// <summary>
        /// Each default test load of the eccentricity, error-of-indication and repeatability
        /// calculations becomes Load plus Tare, with null counted as 0. For example, Load 10 and
        /// Tare 2 give 12. Duplicates are kept, and the list is cached until InitializeViewModel
        /// resets it.
        /// </summary>
        public IList<double> RequiredDefaultTestLoads
        {
            get
            {
                if (_requiredDefaultTestLoads == null)
                {
                    _requiredDefaultTestLoads = new List<double>();
                    foreach (TestLoad item in EccentricityCalcs.GetDefaultTestLoads(CurrentCertificate))
                    {
                        _requiredDefaultTestLoads.Add(item.Load.GetValueOrDefault() + (item.Tare ?? 0.0));
                    }
                    foreach (TestLoad item in ErrorOfIndicationCalculations.GetDefaultTestLoads(CurrentCertificate))
                    {
                        _requiredDefaultTestLoads.Add(item.Load.GetValueOrDefault() + (item.Tare ?? 0.0));
                    }
                    foreach (TestLoad item in RepeatabilityCalculations.GetDefaultTestLoads(CurrentCertificate))
                    {
                        _requiredDefaultTestLoads.Add(item.Load.GetValueOrDefault() + (item.Tare ?? 0.0));
                    }
                }

                return _requiredDefaultTestLoads;
            }
        }

        /// <summary>
        /// Rebuilds both lists. The allowed classes are fixed before availability is set, and the
        /// primary default is applied before favorites, so a favorite selection can add to the
        /// primary only when no set is a favorite.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            AvailableWeights.Clear();
            AvailableThermometers.Clear();
            _requiredDefaultTestLoads = null;

            AllowedWeightSetClasses = new ObservableCollection<string> { "E2", "F1", "F2", "M1", "M2" };

            var armService = ServiceLocator.Current.GetInstance<IArmService>();
            var equipments = armService.GetAllEquipment().ToList();
            var capabilities = armService.GetAllBestMeasurementCapabilitys().ToList();
            // With capabilities present, a class stays only if its largest Maximum, converted from
            // kg to the device unit, is at least the device's maximum capacity. For example, 50 kg
            // against a 30 kg device keeps the class, while against 60 kg it drops it. With no
            // capabilities the five defaults stay.
            if (capabilities.Count > 0)
            {
                List<string> allowedClassNames = new List<string>();
                foreach (var aClass in AllowedWeightSetClasses)
                {
                    var cls = aClass; // closure issue!
                    var items = capabilities.Where(x => x.WeightClass.Name.Equals(cls, StringComparison.InvariantCultureIgnoreCase)).ToList();
                    if (items.Count > 0)
                    {
                        var maximumM1 = (double)items.Max(x => x.Maximum);
                        var maximumMax = Conversion.Convert(maximumM1, WeightUnit.kg, CurrentCertificate.Device.UnitOfMeasure);

                        if (CurrentCertificate.Device.GetMaxCapacity(0) <= maximumMax)
                        {
                            allowedClassNames.Add(aClass);
                        }
                    }
                }

                AllowedWeightSetClasses.Clear();
                foreach (var allowedClassName in allowedClassNames)
                {
                    AllowedWeightSetClasses.Add(allowedClassName);
                }
            }

            // Verification tolerance replaces the class list completely, whatever the capability
            // step allowed.
            if (CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Verification)
            {
                AllowedWeightSetClasses.Clear();

                var maxCapcity = CurrentCertificate.Device.GetMaxCapacity(0);
                var verification = CurrentCertificate.Device.GetVerification(maxCapcity);
                // NLD is maximum capacity divided by the verification value, for example 3000 /
                // 0.5 = 6000, and it is 0 when the verification value is almost zero, which avoids
                // a division by zero.
                var NLD = verification.AlmostEqual(0) ? 0.0 : maxCapcity / verification;
                var allowedClasses = VerificationAllowedWeightSets.GetAllowedClasses(CurrentCertificate.Device.Class, NLD, maxCapcity, CurrentCertificate.Device.UnitOfMeasure);
                foreach (var cls in allowedClasses)
                {
                    AllowedWeightSetClasses.Add(cls);
                }
            }

            // Non-custom equipment with type Id 1 becomes a weight-set row, except combined weight
            // sets.
            foreach (var equipment in equipments.Where(x => x.EquipmentType.Id == 1 && !x.IsCustom))
            {
                var ws = new WeightSetViewModel(equipment);
                if (ws.Model.WeightSetType != WeightSetType.CombinedWeightSet.GetStringValue())
                {
                    AvailableWeights.Add(ws);
                }
            }

            // Rows of disallowed classes are unticked, made unavailable and stripped of primary,
            // so the primary and favorite steps below skip them.
            foreach (var weightSet in AvailableWeights)
            {
                if (!AllowedWeightSetClasses.Contains(weightSet.Class, StringComparison.InvariantCultureIgnoreCase))
                {
                    weightSet.UseWeight = false;
                    weightSet.IsAvailable = false;
                    weightSet.IsPrimary = false;
                }

            }

            // The primary flag comes from the equipment data, and only an available primary is
            // taken.
            var primary = AvailableWeights.FirstOrDefault(x => x.IsPrimary && x.IsAvailable);

            if (primary != null)
            {
                // The count includes unavailable favorites, so a single favorite of a disallowed
                // class still stops the primary from being auto-ticked.
                if (AvailableWeights.Count(y => y.IsFavorite) == 0)
                {
                    primary.UseWeight = true;
                    UseWeightChecked(primary);
                    PrimaryWeightSelected(primary);
                }
            }

            // Every available favorite is ticked, and any such row turns UseSaveForFuture on, so
            // the next Save keeps them as favorites.
            foreach (var weightSet in AvailableWeights)
            {
                if (weightSet.IsFavorite && weightSet.IsAvailable)
                {
                    weightSet.UseWeight = true;
                    UseWeightChecked(weightSet);
                    UseSaveForFuture = true;
                }
            }

            ReorderWeights();

            // Every equipment item with type Id 2 becomes a thermometer row, with no class or
            // availability filter.
            foreach (var thermometer in equipments.Where(x => x.EquipmentType.Id == 2))
            {
                AvailableThermometers.Add(new ThermometerViewModel(thermometer));
            }

            ThermometerVisibility = CurrentCertificate.Device.IsDryer ? Visibility.Visible : Visibility.Collapsed;
            SelectedWeightsUpdated();
            SelectedThermometerUpdated();
        }

        /// <summary>
        /// Keeps the selection consistent after a row is ticked or unticked, then recomputes its
        /// order, the CMV flags and validation. It is called from the checkbox command and directly
        /// from InitializeViewModel and Restore.
        /// </summary>
        private void UseWeightChecked(WeightSetViewModel obj)
        {
            WeightSetViewModel currentWeight = obj;

            var weightSelectedList = AvailableWeights.Where(x => x.UseWeight).ToList();

            // A single ticked set always becomes primary. When none is ticked, availability goes
            // back to the plain allowed-class rule.
            if (weightSelectedList.Count == 1)
            {
                weightSelectedList[0].IsPrimary = true;
            }
            else if (weightSelectedList.Count == 0)
            {
                // rest all usabled flag
                foreach (var weightSet in AvailableWeights)
                {
                    weightSet.IsAvailable = AllowedWeightSetClasses.Contains(weightSet.Class, StringComparison.InvariantCultureIgnoreCase);
                }
            }

            // check if we have any thing selected in case of no weight selected allow user to select any thing
            if (currentWeight != null && currentWeight.UseWeight)
            {
                // disable/enable other weight based on current weight
                foreach (var weightSet in AvailableWeights)
                {
                    // A row stays available only if it is in an allowed class and has the same
                    // combinability as the ticked row, and either the ticked row is combinable or
                    // the row shares its class. A ticked non-combinable E2 set, for example,
                    // leaves only non-combinable E2 rows available. Unticking a row while others
                    // stay ticked does not recompute availability.
                    weightSet.IsAvailable = ((currentWeight.IsCombinable || (weightSet.Class.Equals(currentWeight.Class, StringComparison.InvariantCultureIgnoreCase))) && weightSet.IsCombinable == currentWeight.IsCombinable) && AllowedWeightSetClasses.Contains(weightSet.Class, StringComparison.InvariantCultureIgnoreCase);
                }
            }

            // A ticked row moves to the end. If the other ticked rows have orders 1 and 2 and this
            // one has 0, it becomes 3. An unticked row goes back to 0.
            currentWeight.Order = currentWeight.UseWeight ? AvailableWeights.Where(x => x.UseWeight).Max(x => x.Order) + 1 : 0;
            ReorderWeights();
            SelectedWeightsUpdated();
        }

        private void UseThermometerChecked(ThermometerViewModel obj)
        {
            SelectedThermometerUpdated();
        }

        private void ReorderWeights()
        {
        }

        /// <summary>
        /// Makes exactly the given row primary and clears the flag on all others, without ticking
        /// the row. A null argument changes no flags, but validation is still refreshed.
        /// </summary>
        private void PrimaryWeightSelected(WeightSetViewModel obj)
        {
            WeightSetViewModel currentWeight = obj;

            if (currentWeight != null)
            {
                foreach (var weightSet in AvailableWeights)
                {
                    weightSet.IsPrimary = weightSet == currentWeight;
                }
            }

            ReorderWeights();

            RaisePropertyChanged(() => PrimaryWeightSetSelectionValid);
            ValidateProperty(() => PrimaryWeightSetSelectionValid);
        }

        /// <summary>
        /// Refreshes the CMV flags, then checks that the ticked sets can make up every required
        /// default test load, and raises all weight-related validation.
        /// </summary>
        private void SelectedWeightsUpdated()
        {
            // Runs first because GetCmv below reads UseCmv.
            UpdateCmv();
            var weights = (from x in AvailableWeights where x.UseWeight select x.Model).ToList();

            WeightSelectionValid = weights.Count > 0;

            if (weights.Count > 0)
            {
                bool hasError = false;
                // The first test load that cannot be made from the ticked sets stops the loop and
                // adds the warning. When nothing is ticked, the warning is neither added nor
                // removed.
                foreach (var item in RequiredDefaultTestLoads)
                {
                    if (!WeightSelection.GetCmv(weights, item, CurrentCertificate.Device.UnitOfMeasure, UseCmv).IsValid)
                    {
                        hasError = true;
                        break;
                    }
                }

                if (hasError)
                {
                    AddWarning("WeightSetSelectionNotValid");
                }
                else
                {
                    RemoveMessage("WeightSetSelectionNotValid");
                }
            }

            ValidateProperty(() => AvailableWeights);
            RaisePropertyChanged(() => WeightSetSelectionValid);
            ValidateProperty(() => WeightSetSelectionValid);
            ValidateProperty(() => WeightSelectionValid);
            RaisePropertyChanged(() => PrimaryWeightSetSelectionValid);
            ValidateProperty(() => PrimaryWeightSetSelectionValid);
        }

        private void SelectedThermometerUpdated()
        {
            RaisePropertyChanged(() => ThermometerSelectionValid);
            ValidateProperty(() => ThermometerSelectionValid);
        }

        /// <summary>
        /// Derives UseCmv and whether the user may change it from the classes of the ticked sets.
        /// </summary>
        private void UpdateCmv()
        {
            string lastWeightClass = (from x in AvailableWeights where x.UseWeight select x.Class).FirstOrDefault();
            var weightClasses = (from x in AvailableWeights where x.UseWeight select x.Class).Distinct();

            // Ticked sets of more than one class turn CMV off and lock it.
            if (weightClasses.Count() > 1)
            {
                UseCmv = false;
                UseCmvEnabled = false;
            }
            else
            {
                _lastWeightClass = lastWeightClass;
                if (string.IsNullOrEmpty(lastWeightClass))
                {
                    UseCmv = false;
                    UseCmvEnabled = false;
                }
                else if (lastWeightClass.Equals("E2", StringComparison.InvariantCultureIgnoreCase))
                {
                    // E2 alone turns CMV on and locks it.
                    UseCmv = true;
                    UseCmvEnabled = false;

                }
                else if (lastWeightClass.Equals("F1", StringComparison.InvariantCultureIgnoreCase))
                {
                    // F1 alone follows the device: with IsGodot set, CMV is on and locked;
                    // otherwise it is off and the user may turn it on.
                    UseCmv = CurrentCertificate.Device.IsGodot;
                    UseCmvEnabled = !CurrentCertificate.Device.IsGodot;
                }
                else
                {
                    UseCmv = false;
                    UseCmvEnabled = false;
                }
            }
        }

        private string _lastWeightClass;

        public bool UseSaveForFuture { get; set; }

        /// <summary>
        /// One weight set row. Its display fields are copied from Model once, and only IsPrimary
        /// and Order are copied back into Model by Save.
        /// </summary>
        public class WeightSetViewModel : NotifyPropertyBase
        {
            private bool _useWeight;
            private bool _isAvailable = false;
            private bool _isPrimary;
            private int _order;
            private string _equipmentNumber;
            private string _certificateNumber;
            private string _class;
            private DateTime? _dateOfIssue;
            private DateTime? _calibrationDue;
            private string _calibrationLab;
            private string _description1;
            private string _description2;

            public WeightEquipment Model { get; set; }

            /// <summary>
            /// Builds the model from raw equipment and loads its details, which InitializeModel
            /// needs because it reads Model.Details.
            /// </summary>
            public WeightSetViewModel(Equipment weightSet)
            {
                var setModel = new WeightEquipment(weightSet);
                setModel.LoadDetails();
                InitializeModel(setModel);
            }

            public WeightSetViewModel(WeightEquipment weightSet)
            {
                InitializeModel(weightSet);
            }

            private void InitializeModel(WeightEquipment weightSet)
            {
                Model = weightSet;
                // Rows start available, and InitializeViewModel and UseWeightChecked narrow this
                // afterwards.
                IsAvailable = true;
                EquipmentNumber = Model.EquipmentNumber;
                CertificateNumber = Model.CertificateNumber;
                Class = Model.Class;
                DateOfIssue = Model.DateOfIssue;
                CalibrationDue = Model.CalibrationDue;
                CalibrationLab = Model.CalibrationLab;
                Description1 = Model.Description1;
                Description2 = Model.Description2;
                UseWeight = Model.UseEquipment;
                IsPrimary = Model.IsPrimary;
                // Whether a row combines with others depends only on its weight class.
                IsCombinable = WeightEquipment.MayWeightClassBeCombineWithOters(this.Model.Class);
                Id = Model.Id;
                IsFavorite = Model.IsFavorite;
                // Details are copied as doubles, and Conventional stays nullable so that a missing
                // value is kept.
                Details = Model.Details.Select(x => new Detail { Order = x.Order, Nominal = (double)x.Nominal, Conventional = (double?)x.Conventional, Tolerance = (double)x.Tolerance, Uncertainty = (double)x.Uncertainty }).ToList();
            }

            public List<Detail> Details { get; set; }

            public bool IsCombinable { get; private set; }

            public bool UseWeight
            {
                get { return _useWeight; }
                // Unticking also clears IsPrimary, so an unticked row is never primary; ticking
                // leaves IsPrimary as it was.
                set { _useWeight = value; if (!_useWeight) { IsPrimary = false; } RaisePropertyChanged(() => UseWeight); }
            }

            public bool IsAvailable
            {
                get { return _isAvailable; }
                set { _isAvailable = value; RaisePropertyChanged(() => IsAvailable); }
            }

            public bool IsPrimary
            {
                get { return _isPrimary; }
                set
                {
                    _isPrimary = value;
                    RaisePropertyChanged(() => IsPrimary);
                }
            }

            public int Order
            {
                get { return _order; }
                set { _order = value; RaisePropertyChanged(() => Order); }
            }

            public string EquipmentNumber
            {
                get { return _equipmentNumber; }
                set { _equipmentNumber = value; RaisePropertyChanged(() => EquipmentNumber); }
            }


            public string CertificateNumber
            {
                get { return _certificateNumber; }
                set { _certificateNumber = value; RaisePropertyChanged(() => CertificateNumber); }
            }

            public string Class
            {
                get { return _class; }
                set { _class = value; RaisePropertyChanged(() => Class); }
            }

            public DateTime? DateOfIssue
            {
                get { return _dateOfIssue; }
                set { _dateOfIssue = value; RaisePropertyChanged(() => DateOfIssue); }
            }

            public DateTime? CalibrationDue
            {
                get { return _calibrationDue; }
                set { _calibrationDue = value; RaisePropertyChanged(() => CalibrationDue); }
            }

            public string CalibrationLab
            {
                get { return _calibrationLab; }
                set { _calibrationLab = value; RaisePropertyChanged(() => CalibrationLab); }
            }

            public string Description1
            {
                get { return _description1; }
                set { _description1 = value; RaisePropertyChanged(() => Description1); }
            }

            public string Description2
            {
                get { return _description2; }
                set { _description2 = value; RaisePropertyChanged(() => Description2); }
            }

            /// <summary>
            /// Left out of XML serialization, as is IsFavorite below.
            /// </summary>
            [XmlIgnore]
            public long Id { get; set; }

            [XmlIgnore]
            public bool IsFavorite { get; set; }

            public class Detail
            {
                public int Order { get; set; }
                public double Nominal { get; set; }
                public double? Conventional { get; set; }
                public double Uncertainty { get; set; }
                public double Tolerance { get; set; }
            }
        }

        /// <summary>
        /// One thermometer row, built the same way as a weight set row but with no primary or
        /// combinability rules.
        /// </summary>
        public class ThermometerViewModel : NotifyPropertyBase
        {
            private bool _useThermometer;
            private bool _isAvailable = false;
            private int _order;
            private string _equipmentNumber;
            private string _certificateNumber;
            private string _class;
            private DateTime? _dateOfIssue;
            private DateTime? _calibrationDue;
            private string _calibrationLab;
            private string _description1;
            private string _description2;

            public ThermometerEquipment Model { get; set; }
            public ThermometerViewModel(Equipment thermometer)
            {
                var thermometerModel = new ThermometerEquipment(thermometer);
                thermometerModel.LoadDetails();
                InitializeModel(thermometerModel);
            }

            public ThermometerViewModel(ThermometerEquipment thermometer)
            {
                InitializeModel(thermometer);
            }

            private void InitializeModel(ThermometerEquipment thermometer)
            {
                Model = thermometer;
                IsAvailable = true;
                EquipmentNumber = Model.EquipmentNumber;
                CertificateNumber = Model.CertificateNumber;
                DateOfIssue = Model.DateOfIssue;
                CalibrationDue = Model.CalibrationDue;
                CalibrationLab = Model.CalibrationLab;
                Description1 = Model.Description1;
                Description2 = Model.Description2;
                UseThermometer = Model.UseEquipment;
                // Only Order, Nominal and Conventional are copied for thermometer details.
                Details = Model.Details.Select(x => new Detail { Order = x.Order, Nominal = (double)x.Nominal, Conventional = (double?)x.Conventional }).ToList();
            }

            public List<Detail> Details { get; set; }
            public bool UseThermometer
            {
                get { return _useThermometer; }
                set { _useThermometer = value; RaisePropertyChanged(() => UseThermometer); }
            }

            public bool IsAvailable
            {
                get { return _isAvailable; }
                set { _isAvailable = value; RaisePropertyChanged(() => IsAvailable); }
            }

            public int Order
            {
                get { return _order; }
                set { _order = value; RaisePropertyChanged(() => Order); }
            }

            public string EquipmentNumber
            {
                get { return _equipmentNumber; }
                set { _equipmentNumber = value; RaisePropertyChanged(() => EquipmentNumber); }
            }

            public string CertificateNumber
            {
                get { return _certificateNumber; }
                set { _certificateNumber = value; RaisePropertyChanged(() => CertificateNumber); }
            }

            public string Class
            {
                get { return _class; }
                set { _class = value; RaisePropertyChanged(() => Class); }
            }

            public DateTime? DateOfIssue
            {
                get { return _dateOfIssue; }
                set { _dateOfIssue = value; RaisePropertyChanged(() => DateOfIssue); }
            }

            public DateTime? CalibrationDue
            {
                get { return _calibrationDue; }
                set { _calibrationDue = value; RaisePropertyChanged(() => CalibrationDue); }
            }

            public string CalibrationLab
            {
                get { return _calibrationLab; }
                set { _calibrationLab = value; RaisePropertyChanged(() => CalibrationLab); }
            }

            public string Description1
            {
                get { return _description1; }
                set { _description1 = value; RaisePropertyChanged(() => Description1); }
            }

            public string Description2
            {
                get { return _description2; }
                set { _description2 = value; RaisePropertyChanged(() => Description2); }
            }

            public class Detail
            {
                public int Order { get; set; }
                public double Nominal { get; set; }
                public double? Conventional { get; set; }
            }
        }
    }
}
