/*
 * Wraps one weight set (a WeightEquipment) as a bindable item for selection lists, copying its
 * header fields into change-notifying properties and its pieces into nested Detail objects. A set
 * is built either as an empty placeholder or from equipment data; both public constructors go
 * through InitializeModel, which filters the pieces by an optional upper nominal limit and
 * preselects pieces that match a suggested or selected set. ConvertToWeightEquipment maps a view
 * model and a chosen list of details back to a new WeightEquipment. The calibration-due properties
 * derive a status and a translated tooltip from the due date, and MatchFilter decides whether the
 * set passes the list filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using ISFS.WPF.Core;
using System.Collections.Specialized;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Models;
using System.Xml.Serialization;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace NorreRo.Acc.ViewModels
{
    public class WeightSetViewModel : NotifyPropertyBase
    {
        #region Private fields
        private bool _useWeight;
        private bool _isAvailable;
        private int? _order;
        private string _equipmentNumber;
        private string _certificateNumber;
        private string _class;
        private DateTime? _dateOfIssue;
        private DateTime? _calibrationDue;
        private string _calibrationLab;
        private string _description1;
        private string _description2;
        private bool _forceFocus;
        private short? _sortOrder;
        #endregion

        #region Public properties
        /// <summary>
        /// Source object kept from InitializeModel; the setters below only update backing fields,
        /// so edits to these properties are not written back into it.
        /// </summary>
        public WeightEquipment Model { get; set; }

        /// <summary>
        /// Null when built through the constructor that takes suggested and selected sets, which
        /// leaves the translated tooltip unavailable.
        /// </summary>
        public EquipmentViewModel ParentViewModel { get; private set; }

        /// <summary>
        /// The combinable property tells whether the weight set can be part of a combination of weight sets
        /// or not for example a tare cannot be combined with other weights
        /// </summary>
        public bool IsCombinable { get; private set; }

        public ObservableCollection<Detail> Details { get; set; }

        public string WeightSystem { get; private set; }

        public string Type { get; private set; }

        /// <summary>
        /// Compares the set type string with the string value of WeightSetType.Basket, so the
        /// result depends on Type being copied from Model.WeightSetType.
        /// </summary>
        public bool IsWeightBasket => Type == WeightSetType.Basket.GetStringValue();

        public bool ForceFocus
        {
            get
            {
                return _forceFocus;
            }

            set
            {
                _forceFocus = value;
                RaisePropertyChanged(() => ForceFocus);
            }
        }

        public bool UseWeight
        {
            get
            {
                return _useWeight;
            }

            set
            {
                _useWeight = value;
                RaisePropertyChanged(() => UseWeight);
            }
        }

        /// <summary>
        /// returns true if the weight set has CMV defined on all of it's weights
        /// </summary>
        public bool IsCmvDefinedForAllWeights
        {
            get
            {
                // An empty set counts as not defined. For example, three pieces with two
                // conventional values give 2 != 3, so false.
                return Details.Count > 0 &&
                       Details.Count(
                           d =>
                               d.Conventional.HasValue) ==
                       Details.Count;
            }
        }

        public bool IsAvailable
        {
            get
            {
                return _isAvailable;
            }
            set
            {
                _isAvailable = value;
                RaisePropertyChanged(() => IsAvailable);
            }
        }

        public int? Order
        {
            get
            {
                return _order;
            }
            set
            {
                _order = value;
                RaisePropertyChanged(() => Order);
            }
        }

        public string EquipmentNumber
        {
            get
            {
                return _equipmentNumber;
            }
            set
            {
                _equipmentNumber = value;
                RaisePropertyChanged(() => EquipmentNumber);
            }
        }

        public string CertificateNumber
        {
            get
            {
                return _certificateNumber;
            }
            set
            {
                _certificateNumber = value;
                RaisePropertyChanged(() => CertificateNumber);
            }
        }

        public string Class
        {
            get
            {
                return _class;
            }
            set
            {
                _class = value;
                RaisePropertyChanged(() => Class);
            }
        }

        public DateTime? DateOfIssue
        {
            get
            {
                return _dateOfIssue;
            }
            set
            {
                _dateOfIssue = value;
                RaisePropertyChanged(() => DateOfIssue);
            }
        }

        public DateTime? CalibrationDue
        {
            get
            {
                return _calibrationDue;
            }
            set
            {
                _calibrationDue = value;
                RaisePropertyChanged(() => CalibrationDue);
            }
        }

        public string CalibrationLab
        {
            get
            {
                return _calibrationLab;
            }
            set
            {
                _calibrationLab = value;
                RaisePropertyChanged(() => CalibrationLab);
            }
        }

        public string Description1
        {
            get
            {
                return _description1;
            }
            set
            {
                _description1 = value;
                RaisePropertyChanged(() =>Description1);
            }
        }

        public string Description2
        {
            get
            {
                return _description2;
            }
            set
            {
                _description2 = value;
                RaisePropertyChanged(() =>Description2);
            }
        }

        public bool IsCustom { get; protected set; }

        /// <summary>
        /// Counts pieces currently ticked; the UseWeight handler on each Detail re-raises this so
        /// bindings refresh when a piece is toggled.
        /// </summary>
        public int DetailsSelected => Details.Count(x => x.UseWeight);

        public short? SortOrder
        {
            get
            {
                return _sortOrder;
            }

            set
            {
                _sortOrder = value;
                RaisePropertyChanged(() => SortOrder);
            }
        }

        [XmlIgnore]
        public bool IsEmpty { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The placeholder only sets IsEmpty; all other members keep their defaults and Details
        /// stays unset. MatchFilter lets it through every filter.
        /// </summary>
        public static WeightSetViewModel CreateEmptyWeightSet()
        {
            return new WeightSetViewModel(true);
        }

        /// <summary>
        /// The caller passes the details to store, so it can hand over a subset rather than
        /// model.Details. Piece-level UseWeight and IsSuggestedWeight are not carried over, and
        /// neither are IsFavorite or Id.
        /// </summary>
        public static WeightEquipment ConvertToWeightEquipment(WeightSetViewModel model, IEnumerable<Detail> details)
        {
            WeightEquipment weightEquipment = new WeightEquipment
            {
                EquipmentNumber = model.EquipmentNumber,
                CertificateNumber = model.CertificateNumber,
                DateOfIssue = model.DateOfIssue,
                CalibrationDue = model.CalibrationDue,
                CalibrationLab = model.CalibrationLab,
                Description1 = model.Description1,
                Description2 = model.Description2,
                UseEquipment = model.UseWeight,
                IsCustom = model.IsCustom,
                Class = model.Class,
                WeightSetType = model.Type,
                WeightSystem = model.WeightSystem,
                Order = model.Order ?? 0,
                Type = EquipmentType.WeightSet,
                SortOrder = model.SortOrder,
                Details = new List<WeightEquipment.Detail>()
            };

            weightEquipment.Details.AddRange(details.Select(d => new WeightEquipment.Detail
            {
                Conventional = d.Conventional,
                Nominal = d.Nominal,
                NominalUom = d.NominalUom,
                Order = d.Order,
                Tolerance = d.Tolerance,
                Uncertainty = d.Uncertainty,
                Description = d.Description,
                IsWeightBasket = d.IsWeightBasket
            }));

            return weightEquipment;
        }

        private WeightSetViewModel(bool isEmpty)
        {
            IsEmpty = isEmpty;
        }

        /// <summary>
        /// Weight set constructor
        /// </summary>
        /// <param name="weightSet">weight set envelopes</param>
        /// <param name="suggestedWeight">suggested weight set that will be preselected if found in weightSet based on rules</param>
        /// <param name="selectedWeight">selected weight set that will be preselected if found in weightSet based on rules. if suggested weight would be set this would be ignored</param>
        /// <param name="upperWeightValueLimit">upper weight value limit weights have to be below this value to be displayed in weight list</param>
        public WeightSetViewModel(WeightEquipment weightSet, WeightEquipment suggestedWeight, WeightEquipment selectedWeight, double upperWeightValueLimit) : this(false)
        {
            // Enum.Parse throws when the stored weight system string is null or not a name of
            // WeightSystem. This parsed value becomes the configured system that availability is
            // checked against.
            WeightSystem ws = (WeightSystem)Enum.Parse(typeof(WeightSystem), weightSet.WeightSystem);
            // No parent is passed, so tooltip texts for overdue or soon-due sets cannot be
            // produced for objects built here.
            InitializeModel(weightSet, null, ws, suggestedWeight, selectedWeight, upperWeightValueLimit);
        }

        public WeightSetViewModel(Equipment weightSet, EquipmentViewModel parentViewModel, WeightSystem weightSystem)
            : this(false)
        {
            var weight = new WeightEquipment(weightSet);
            // No suggested set, selected set or limit, so every piece is kept and none start
            // ticked or marked as suggested.
            InitializeModel(weight, parentViewModel, weightSystem, null, null, null);
        }

        private void InitializeModel(WeightEquipment weightSet, EquipmentViewModel parentViewModel, WeightSystem weightSystem, WeightEquipment suggestedWeight, WeightEquipment selectedWeight, double? upperWeightValueLimit)
        {
            // Details must be loaded before the loop below reads weightSet.Details.
            weightSet.LoadDetails();
            Model = weightSet;
            EquipmentNumber = Model.EquipmentNumber;
            CertificateNumber = Model.CertificateNumber;
            Class = Model.Class;
            DateOfIssue = Model.DateOfIssue;
            CalibrationDue = Model.CalibrationDue;
            CalibrationLab = Model.CalibrationLab;
            Description1 = Model.Description1;
            Description2 = Model.Description2;
            // Combinability is decided from the class alone, by the WeightEquipment helper.
            IsCombinable = WeightEquipment.MayWeightClassBeCombineWithOters(Model.Class);
            ParentViewModel = parentViewModel;
            if (ParentViewModel != null)
            {
                // Tooltip text comes from the parent's translations, so a change in that
                // collection re-raises the tooltip property.
                ParentViewModel.Translations.CollectionChanged += Translations_CollectionChanged;
            }
            WeightSystem = Model.WeightSystem;
            Type = Model.WeightSetType;
            // Must follow the WeightSystem assignment, because the availability check parses that
            // property.
            IsAvailable = IsAvailiableForConfiguration(weightSystem);
            // Must follow IsAvailable: a set used before or marked primary is ticked only when it
            // is available for the configured system.
            UseWeight = (Model.UseEquipment || Model.IsPrimary) && IsAvailable;
            IsCustom = Model.IsCustom;
            // A stored 0 is shown as no order.
            Order = Model.Order == 0 ? default(int?) : Model.Order;
            SortOrder = Model.SortOrder;
            IsFavorite = Model.IsFavorite;
            Id = Model.Id;

            // These lists record which pieces of the suggested and selected sets are already
            // matched, so each of those pieces marks at most one piece here. For example, two
            // identical 1 g pieces against a suggested set with one such piece mark only the
            // first.
            List<WeightEquipment.Detail> suggestedList = new List<WeightEquipment.Detail>();
            List<WeightEquipment.Detail> usedList = new List<WeightEquipment.Detail>();

            Details = new ObservableCollection<Detail>();

            // With no limit every piece is kept; otherwise a piece is kept when its nominal is
            // below or close to the limit as judged by LessThanOrAlmostEqual. ToList takes a
            // snapshot before the loop.
            foreach (WeightEquipment.Detail item in weightSet.Details.Where(x => !upperWeightValueLimit.HasValue || x.Nominal.LessThanOrAlmostEqual(upperWeightValueLimit)).ToList())
            {
                // A match needs every value to agree: numbers by AlmostEqual, texts by ordinal
                // equality, and the same order and basket flag. A null suggested set or detail
                // list yields null here.
                var suggestDetails = suggestedWeight?.Details?.FirstOrDefault(
                                 s =>
                                     s.Nominal.AlmostEqual(item.Nominal) && s.Order == item.Order &&
                                     s.Conventional.AlmostEqual(item.Conventional) && s.Tolerance.AlmostEqual(item.Tolerance) &&
                                     s.Uncertainty.AlmostEqual(item.Uncertainty) && string.Equals(s.NominalUom, item.NominalUom) &&
                                     string.Equals(s.Description, item.Description) && s.IsWeightBasket == item.IsWeightBasket && !suggestedList.Any(sl => sl == s));

                if (suggestDetails != null)
                {
                    suggestedList.Add(suggestDetails);
                }

                // Same matching as above against the selected set, with its own list of claimed
                // pieces; a match decides the piece's initial tick.
                var sel = selectedWeight?.Details?.FirstOrDefault(
                                 s =>
                                     s.Nominal.AlmostEqual(item.Nominal) && s.Order == item.Order &&
                                     s.Conventional.AlmostEqual(item.Conventional) && s.Tolerance.AlmostEqual(item.Tolerance) &&
                                     s.Uncertainty.AlmostEqual(item.Uncertainty) && string.Equals(s.NominalUom, item.NominalUom) &&
                                     string.Equals(s.Description, item.Description) && s.IsWeightBasket == item.IsWeightBasket && !usedList.Any(sl => sl == s));

                if (sel != null)
                {
                    usedList.Add(sel);
                }

                Detail d = new Detail
                {
                    Order = item.Order,
                    Nominal = item.Nominal,
                    Conventional = item.Conventional,
                    Tolerance = item.Tolerance,
                    Uncertainty = item.Uncertainty,
                    NominalUom = item.NominalUom,
                    Description = item.Description,
                    IsSuggestedWeight = suggestDetails != null,
                    UseWeight = sel != null,
                    IsWeightBasket = item.IsWeightBasket
                };

                // Attaches the handler once so each toggle of UseWeight refreshes DetailsSelected.
                if (!d.IsPropertyChangedEventAssigned)
                {
                    d.PropertyChanged += Detail_PropertyChanged;
                }

                Details.Add(d);
            }
        }

        /// <summary>
        /// Reacts only to UseWeight changes, since no other Detail property affects the selected
        /// count.
        /// </summary>
        private void Detail_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(Detail.UseWeight))
            {
                return;
            }
            RaisePropertyChanged(() => DetailsSelected);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// True when overdue, or when Warning falls within 10 days; for example, due in 8 days
        /// gives true, due in 20 days gives false.
        /// </summary>
        public bool CalibrationDuePastOrNearOverdue
        {
            get
            {
                // Warning covers the 30-day window from CalibrationDueResult; this property
                // narrows it to the last 10 days.
                switch (CalibrationDueResult)
                {
                    case IndicationResult.Failure:
                        return true;
                    case IndicationResult.Warning:
                        // Value is safe to read here because Warning is only returned when a due
                        // date exists.
                        return CalibrationDue.Value <= DateTime.Now.AddDays(10);
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Missing due date yields Ok. A date now or past yields Failure. A date within
        /// 30 days yields Warning; for example, due in 20 days gives Warning, due in 40 gives
        /// Ok.
        /// </summary>
        public IndicationResult CalibrationDueResult
        {
            get
            {
                // A set without a due date is never reported as due.
                if (!CalibrationDue.HasValue)
                {
                    return IndicationResult.Ok;
                }
                
                // Compares with the current time of day, so a due date stored as midnight today
                // already counts as Failure during the day.
                if (CalibrationDue <= DateTime.Now)
                {
                    return IndicationResult.Failure;
                }

                // For example, due in 25 days: the due date minus 30 days is 5 days ago, which is
                // not after now, so Warning.
                return CalibrationDue.Value.AddDays(-30) <= DateTime.Now ? IndicationResult.Warning : IndicationResult.Ok;
            }
        }

        /// <summary>
        /// Only Failure and Warning produce text. The translated tooltip needs the parent
        /// view model, so sets built without one throw here for those results.
        /// </summary>
        public string CalibrationDueResultTooltip
        {
            get
            {
                switch (CalibrationDueResult)
                {
                    case IndicationResult.Ok:
                    case IndicationResult.NotDefined:
                        return string.Empty;
                    case IndicationResult.Failure2:
                    case IndicationResult.Failure:
                        // Days since the due date, rounded by RoundToNearest with a step of 1,
                        // fill the placeholder of the CalibrationOver text.
                        var days = (DateTime.Now - CalibrationDue.Value).TotalDays.RoundToNearest(1d);
                        if (ParentViewModel == null)
                        {
                            throw new InvalidOperationException("Parent view model has not been initialized, please use diferent constructor.");
                        }
                        return string.Format(ParentViewModel.Translations["CalibrationOver"], days);
                    case IndicationResult.Warning:
                        if (ParentViewModel == null)
                        {
                            throw new InvalidOperationException("Parent view model has not been initialized, please use diferent constructor.");
                        }
                        // The Warning text takes no day count.
                        return ParentViewModel.Translations["CalibrationDue"];
                    default:
                        return string.Empty;
                }
            }
        }

        public bool MatchFilter(EquipmentFilter filter)
        {
            bool result = false;

            // The empty placeholder passes every filter, so it stays in the list.
            if (IsEmpty)
            {
                return true;
            }

            // Sets unavailable for the configured weight system are hidden when only enabled sets
            // are requested.
            if (filter.ShowEnabledOnly && !IsAvailable)
            {
                return false;
            }

            // This rule hides only class F1 sets lacking a conventional value on some piece; sets
            // of other classes are not affected by it.
            if (filter.ShowIsCmvDefinedF1WeightSetsOnly && !this.IsCmvDefinedForAllWeights && string.Equals(this.Class, "F1", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            // Each text criterion is a case-insensitive prefix match; a blank criterion matches
            // anything, while a null field fails a non-blank one. For example, class filter F
            // matches both F1 and F2.
            result = string.IsNullOrWhiteSpace(filter.CalibrationLab) || (CalibrationLab != null && CalibrationLab.StartsWith(filter.CalibrationLab, StringComparison.InvariantCultureIgnoreCase));
            result &= (string.IsNullOrWhiteSpace(filter.CertificateNumber) || (CertificateNumber != null && CertificateNumber.StartsWith(filter.CertificateNumber, StringComparison.InvariantCultureIgnoreCase)));
            result &= (string.IsNullOrWhiteSpace(filter.Class) || (Class != null && Class.StartsWith(filter.Class, StringComparison.InvariantCultureIgnoreCase)));
            result &= (string.IsNullOrWhiteSpace(filter.Description1) || (Description1 != null && Description1.StartsWith(filter.Description1, StringComparison.InvariantCultureIgnoreCase)));
            result &= (string.IsNullOrWhiteSpace(filter.Description2) || (Description2 != null && Description2.StartsWith(filter.Description2, StringComparison.InvariantCultureIgnoreCase)));
            result &= (string.IsNullOrWhiteSpace(filter.EquipmentNumber) || (EquipmentNumber != null && EquipmentNumber.StartsWith(filter.EquipmentNumber, StringComparison.InvariantCultureIgnoreCase)));
            // The empty-date flag replaces the text criterion for the due date: only sets without
            // a due date match.
            if (filter.SearchForEmptyCalibrationDate)
            {
                result &= !this.CalibrationDue.HasValue;
            }
            else
            {
                // Dates are compared as yyyy-MM-dd text, so a year or year-month prefix selects a
                // range.
                result &= ((string.IsNullOrWhiteSpace(filter.CalibrationDue) || (CalibrationDue.HasValue && CalibrationDue.Value.ToString("yyyy-MM-dd").StartsWith(filter.CalibrationDue, StringComparison.InvariantCultureIgnoreCase))));
            }
            
            // Same rule for the issue date: the empty flag overrides the typed date prefix.
            if (filter.SearchForEmptyDateOfIssue)
            {
                result &= !this.DateOfIssue.HasValue;
            }
            else
            {
                result &= ((string.IsNullOrWhiteSpace(filter.DateOfIssue) || (DateOfIssue.HasValue && DateOfIssue.Value.ToString("yyyy-MM-dd").StartsWith(filter.DateOfIssue, StringComparison.InvariantCultureIgnoreCase))));
            }

            return result;
        }
        #endregion

        #region Support methods

        private bool IsAvailiableForConfiguration(WeightSystem weightSystem)
        {
            // Parses this set's own system string and checks that all of its bits are set in the
            // configured flags. For example, a configured value combining two systems makes sets
            // of either system available. Enum.Parse throws when the string is not a WeightSystem
            // name.
            return weightSystem.HasFlag((WeightSystem)Enum.Parse(typeof(WeightSystem), WeightSystem));
        }

        /// <summary>
        /// The tooltip is looked up in the translations, so a change there refreshes it.
        /// </summary>
        private void Translations_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => CalibrationDueResultTooltip);
        }
        #endregion

        /// <summary>
        /// Simplified detail implementation
        /// </summary>
        [DebuggerDisplay("Order = {Order}; Nominal = {Nominal}; NominalUom = {NominalUom}; Conventional = {Conventional}; Uncertainty = {Uncertainty}; Tolerance = {Tolerance}; UseWeight = {UseWeight}")]
        public class Detail : NotifyPropertyBase
        {
            /// <summary>
            /// Created on first access of the command property and reused afterwards.
            /// </summary>
            private DelegateCommand clearUsageWeightFlagCommand;

            public DelegateCommand ClearUsageWeightFlagCommand => clearUsageWeightFlagCommand ?? (clearUsageWeightFlagCommand = new DelegateCommand(ClearUsageWeightFlag));
            public int Order { get; set; }

            public double Nominal { get; set; }

            public double? Conventional { get; set; }

            public double Uncertainty { get; set; }

            public double Tolerance { get; set; }

            public string NominalUom { get; set; }

            public bool IsWeightBasket { get; set; }

            private bool useWeight;
            public bool UseWeight
            {
                get
                {
                    return useWeight;
                }

                set
                {
                    useWeight = value;
                    RaisePropertyChanged(() => UseWeight);
                }
            }

            /// <summary>
            /// Pieces start enabled.
            /// </summary>
            private bool _isEnabled = true;
            public bool IsEnabled
            {
                get
                {
                    return _isEnabled;
                }

                set
                {
                    _isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }
            }

            /// <summary>
            /// Nominal is converted by FromGramsToUoM using the piece's own unit, and the display
            /// format comes from GetFullFormatString on the converted value.
            /// </summary>
            public double NominalInUom => Nominal.FromGramsToUoM(NominalUom);
            public string NominalDisplayFormat => NominalInUom.GetFullFormatString();

            public string ConventionalInUom
            {
                get
                {
                    // Without a conventional value the text is empty instead of a zero.
                    if (!Conventional.HasValue)
                    {
                        return string.Empty;
                    }
                    // Converted with the nominal unit, then formatted with a format string derived
                    // from the converted value itself.
                    var c = Conventional.Value.FromGramsToUoM(NominalUom);
                    return c.ToString(c.GetFullFormatString());
                }
            }

            public string ConventionalUom
            {
                get
                {
                    // The unit is shown only next to an existing conventional value, so an empty
                    // value leaves both cells blank.
                    if (!Conventional.HasValue)
                    {
                        return string.Empty;
                    }

                    return NominalUom;
                }
            }

            public string Description { get; set; }

            public bool IsSuggestedWeight { get; set; }

            /// <summary>
            /// Backs ClearUsageWeightFlagCommand; going through the setter raises UseWeight, which
            /// refreshes the parent's DetailsSelected when the handler is attached.
            /// </summary>
            public void ClearUsageWeightFlag()
            {
                UseWeight = false;
            }
        }

        [XmlIgnore]
        public bool IsFavorite { get; set; }

        [XmlIgnore]
        public long Id { get; set; }
    }
}
