/*
 * Backs the customer tolerance screen of a certificate. It holds three fixed-size lists of
 * editable rows: one eccentricity tolerance, two repeatability points and ten error-of-indication
 * points. InitializeViewModel builds the rows and can prefill them from the certificate's
 * specification. Restore rebuilds them and then overlays the values stored in the certificate's
 * CustomerTolerances, and Save writes non-empty rows back into that object. Each row keeps a
 * reference to this parent, through which it reads the unit of measure, translations and the
 * certificate's device. Each row's readability and format string come from that device.
 */
namespace NorreRo.Dkd.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using ISFS.WPF.Core.ViewModels;

    using NorreRo.Core.Common;
    using NorreRo.Core.ViewModels;
    using NorreRo.Dkd.Models;

    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using CustomerToleranceAnnexConfiguration = PRIRONOR.Certificates.ACC.Models.CustomerToleranceAnnexConfiguration;
    using CustomerToleranceErrorOfIndicationPoint = PRIRONOR.Certificates.ACC.Models.CustomerToleranceErrorOfIndicationPoint;
    using CustomerToleranceRepeatabilityPoint = PRIRONOR.Certificates.ACC.Models.CustomerToleranceRepeatabilityPoint;

    /// <summary>
    /// Screen view model whose rows are the nested ToleranceItem subclasses. Only the overloaded
    /// constructor wires up the certificate, header and footer, so the default constructor leaves
    /// them unset.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class CustomerToleranceViewModel : DkdBaseViewModel
    {
        #region Constructors and Destructors

        /// <summary>
        ///  Default Constructor
        /// </summary>
        public CustomerToleranceViewModel()
        {
        }

        /// <summary>
        /// Overloaded Constructor that initializes common properties of view models
        /// </summary>
        /// <param name="certificate">The certificate that this view model is linked to</param>
        /// <param name="screenName"> The window's screen name </param>
        public CustomerToleranceViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            // Header and footer are built from this instance, so the base constructor must already
            // have stored the certificate and screen name.
            this.Header = new DkdCertificateHeaderViewModel(this, screenName);
            this.Footer = new DkdGenericFooterViewModel(this);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for UnitOfMeasure, filled from the certificate's device each time
        /// InitializeViewModel runs.
        /// </summary>
        private string _unitOfMeasure;

        #endregion

        #region Public Properties

        /// <summary>
        /// for use in display of eccentricity, repeatatbility, etc.
        /// </summary>
        public string UnitOfMeasure
        {
            get
            {
                return this._unitOfMeasure;
            }

            set
            {
                this._unitOfMeasure = value;
                // Rows expose this value through their own UnitOfMeasure property by reading it
                // from their Model.
                this.RaisePropertyChanged(() => this.UnitOfMeasure);
            }
        }

        /// <summary>
        /// List to hold the eccentricity tolerance.
        /// </summary>
        [UIVisible(UIMetadata.Hidden)]
        public ObservableCollection<EccentricityToleranceItem> EccentricityTolerances { get; set; }

        /// <summary>
        /// List to hold the repeatability tolerance points.
        /// </summary>
        [UIVisible(UIMetadata.Hidden)]
        public ObservableCollection<RepeatabilityToleranceItem> RepeatabilityTolerances { get; set; }

        /// <summary>
        /// List to hold the error of indication tolerance points.
        /// </summary>
        [UIVisible(UIMetadata.Hidden)]
        public ObservableCollection<ErrorOfIndicationToleranceItem> ErrorOfIndicationTolerances { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Compares this screen with an earlier copy, starting from the base result. For each list
        /// it first compares counts and then, only while no change has been found, compares the
        /// rows at the same index with AlmostEqual. Once any difference is found, later element
        /// loops are skipped and only the count checks still run. For example, if the eccentricity
        /// tolerance differs, the repeatability and error-of-indication rows are never compared
        /// individually.
        /// </summary>
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            bool changeMade = base.HaveChangesBeenMade(copy);
            var comparison = copy as CustomerToleranceViewModel;
            if (comparison == null)
            {
                // A copy that is not of this type yields false, whatever the base comparison
                // found.
                return false;
            }

            // The count check comes first so that the indexed loop below never reads past the end
            // of the shorter list.
            changeMade |= !(this.EccentricityTolerances.Count == comparison.EccentricityTolerances.Count);
            if (!changeMade)
            {
                for (int count = 0; count < this.EccentricityTolerances.Count; count++)
                {
                    EccentricityToleranceItem item = this.EccentricityTolerances[count];
                    EccentricityToleranceItem otherItem = comparison.EccentricityTolerances[count];

                    // Only Tolerance is compared; Position and readability values are not part of
                    // the change check.
                    changeMade |= !item.Tolerance.AlmostEqual(otherItem.Tolerance);
                }
            }

            changeMade |= !(this.RepeatabilityTolerances.Count == comparison.RepeatabilityTolerances.Count);
            if (!changeMade)
            {
                for (int count = 0; count < this.RepeatabilityTolerances.Count; count++)
                {
                    RepeatabilityToleranceItem item = this.RepeatabilityTolerances[count];
                    RepeatabilityToleranceItem otherItem = comparison.RepeatabilityTolerances[count];

                    changeMade |= !item.TestLoad.AlmostEqual(otherItem.TestLoad);
                    changeMade |= !item.Tolerance.AlmostEqual(otherItem.Tolerance);
                }
            }

            changeMade |= !(this.ErrorOfIndicationTolerances.Count == comparison.ErrorOfIndicationTolerances.Count);
            if (!changeMade)
            {
                for (int count = 0; count < this.ErrorOfIndicationTolerances.Count; count++)
                {
                    ErrorOfIndicationToleranceItem item = this.ErrorOfIndicationTolerances[count];
                    ErrorOfIndicationToleranceItem otherItem = comparison.ErrorOfIndicationTolerances[count];

                    changeMade |= !item.Tare.AlmostEqual(otherItem.Tare);
                    changeMade |= !item.TestLoad.AlmostEqual(otherItem.TestLoad);
                    changeMade |= !item.Tolerance.AlmostEqual(otherItem.Tolerance);
                }
            }

            return changeMade;
        }

        /// <summary>
        /// Order matters here. The base restore runs first, then InitializeViewModel replaces all
        /// three lists with fresh rows, possibly prefilled from the specification. Only after that
        /// are the certificate's stored values laid over them. StoredOption is recorded on both
        /// exit paths.
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);
            this.InitializeViewModel();

            // With no stored customer tolerances, the rows keep whatever InitializeViewModel put
            // in them, either blank or taken from the specification.
            if (this.CurrentCertificate.CustomerTolerances == null)
            {
                this.StoredOption = option;
                return;
            }

            // Index 0 always exists because InitializeViewModel always creates exactly one
            // eccentricity row.
            this.EccentricityTolerances[0].Tolerance = this.CurrentCertificate.CustomerTolerances.EccentricityTolerance;

            int position = 0;
            // Stored points are matched to rows by a running 1-based position. The first stored
            // point fills row Position 1, the second fills row 2, and so on. First throws
            // InvalidOperationException if more points are stored than there are rows (ten here,
            // two for repeatability).
            foreach (CustomerToleranceErrorOfIndicationPoint item in this.CurrentCertificate.CustomerTolerances.ErrorOfIndicationPoints)
            {
                position++;
                ErrorOfIndicationToleranceItem tolerance = this.ErrorOfIndicationTolerances.First(x => x.Position == position);
                // Tare is set before the test load. The Tare setter recomputes TareReadability,
                // and UpdateTestLoad then recomputes Readability from the new test load and the
                // tare just set.
                tolerance.Tare = item.Tare;
                // UpdateTestLoad is used instead of the TestLoad setter because only
                // UpdateTestLoad recalculates the row's Readability.
                tolerance.UpdateTestLoad(item.TestLoad);
                tolerance.Tolerance = item.Tolerance;
            }

            position = 0;
            foreach (CustomerToleranceRepeatabilityPoint item in this.CurrentCertificate.CustomerTolerances.RepeatabilityPoints)
            {
                position++;
                RepeatabilityToleranceItem tolerance = this.RepeatabilityTolerances.First(x => x.Position == position);
                // Repeatability rows have a fixed Readability set in their constructor, so the
                // plain setters are enough.
                tolerance.TestLoad = item.TestLoad;
                tolerance.Tolerance = item.Tolerance;
            }

            this.StoredOption = option;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the rows back into the certificate, creating the CustomerTolerances object on
        /// first save. Both point lists are cleared and rebuilt from scratch, so rows the user
        /// blanked out disappear from the stored data.
        /// </summary>
        protected override void Save()
        {
            if (this.CurrentCertificate.CustomerTolerances == null)
            {
                this.CurrentCertificate.CustomerTolerances = new CustomerToleranceAnnexConfiguration();
            }

            // The single eccentricity row is always written, whether or not it holds a value.
            this.CurrentCertificate.CustomerTolerances.EccentricityTolerance = (NumberDisplay)this.EccentricityTolerances.First().Tolerance;

            this.CurrentCertificate.CustomerTolerances.ErrorOfIndicationPoints.Clear();
            foreach (ErrorOfIndicationToleranceItem item in this.ErrorOfIndicationTolerances)
            {
                // A row is skipped only if every one of its fields is empty. A partly filled row
                // is kept.
                if (!item.Tare.HasValue && !item.TestLoad.HasValue && !item.Tolerance.HasValue)
                {
                    continue;
                }

                // Missing test load or tolerance values become 0 through GetValueOrDefault. For
                // example, a row with Tare 5, no TestLoad and Tolerance 0.2 is stored as 5 / 0 /
                // 0.2. Tare is cast straight from its nullable value.
                var line = new CustomerToleranceErrorOfIndicationPoint
                               {
                                   Tare = (NumberDisplay)item.Tare,
                                   TestLoad =
                                       (NumberDisplay)item.TestLoad.GetValueOrDefault(),
                                   Tolerance =
                                       (NumberDisplay)item.Tolerance.GetValueOrDefault()
                               };

                this.CurrentCertificate.CustomerTolerances.ErrorOfIndicationPoints.Add(line);
            }

            this.CurrentCertificate.CustomerTolerances.RepeatabilityPoints.Clear();
            foreach (RepeatabilityToleranceItem item in this.RepeatabilityTolerances)
            {
                // As with error-of-indication rows, a repeatability row is skipped only when both
                // of its fields are empty.
                if (!item.TestLoad.HasValue && !item.Tolerance.HasValue)
                {
                    continue;
                }

                var line = new CustomerToleranceRepeatabilityPoint
                               {
                                   TestLoad = (NumberDisplay)item.TestLoad.GetValueOrDefault(),
                                   Tolerance = (NumberDisplay)item.Tolerance.GetValueOrDefault()
                               };

                this.CurrentCertificate.CustomerTolerances.RepeatabilityPoints.Add(line);
            }

            // The clone taken after writing becomes PreviousCopy, so the just-saved state is the
            // stored previous copy.
            this.PreviousCopy = this.Clone();
        }

        public override bool ShouldDisplay()
        {
            // The screen is shown only when the certificate's selected tolerance annex is
            // Customer.
            return this.CurrentCertificate.SelectedToleranceAnnex == ToleranceType.Customer;
        }

        /// <summary>
        /// Replaces the three lists with new collections on every call, so any earlier rows and
        /// their values are discarded. Rows get 1-based positions, and each is registered with this
        /// view model through AddIsValidListener.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            this.EccentricityTolerances = new ObservableCollection<EccentricityToleranceItem>();
            this.RepeatabilityTolerances = new ObservableCollection<RepeatabilityToleranceItem>();
            this.ErrorOfIndicationTolerances = new ObservableCollection<ErrorOfIndicationToleranceItem>();

            // Read from the device here, so a later change to the device's unit shows only after
            // the next initialization or restore.
            this.UnitOfMeasure = this.CurrentCertificate.Device.UnitOfMeasure;

            for (int count = 0; count < 1; count++)
            {
                var item = new EccentricityToleranceItem(this) { Position = count + 1 };
                item.AddIsValidListener(this);
                this.EccentricityTolerances.Add(item);
            }

            for (int count = 0; count < 2; count++)
            {
                var item = new RepeatabilityToleranceItem(this) { Position = count + 1 };
                item.AddIsValidListener(this);
                this.RepeatabilityTolerances.Add(item);
            }

            for (int count = 0; count < 10; count++)
            {
                var item = new ErrorOfIndicationToleranceItem(this) { Position = count + 1 };
                item.AddIsValidListener(this);
                this.ErrorOfIndicationTolerances.Add(item);
            }

            // When the specification is in use, rows are prefilled by index from its customer spec
            // lists. A spec list longer than the row count (1, 2 or 10) makes the indexer throw
            // ArgumentOutOfRangeException.
            if (this.CurrentCertificate.Specification.ShouldUse)
            {
                for (int i = 0; i < this.CurrentCertificate.Specification.CustomerEccentricitySpecs.Count; i++)
                {
                    CustomerToleranceEccentricityPointSpecification eccentricitySpecItem =
                        this.CurrentCertificate.Specification.CustomerEccentricitySpecs[i];
                    this.EccentricityTolerances[i].Tolerance = eccentricitySpecItem.Tolerance;
                }

                for (int i = 0; i < this.CurrentCertificate.Specification.CustomerRepeatabilitySpecs.Count; i++)
                {
                    CustomerToleranceRepeatabilityPointSpecification repeatabilitySpecItem =
                        this.CurrentCertificate.Specification.CustomerRepeatabilitySpecs[i];
                    RepeatabilityToleranceItem tolerance = this.RepeatabilityTolerances[i];
                    tolerance.TestLoad = repeatabilitySpecItem.TestLoad;
                    tolerance.Tolerance = repeatabilitySpecItem.Tolerance;
                }

                for (int i = 0; i < this.CurrentCertificate.Specification.CustomerErrorOfIndicationSpecs.Count; i++)
                {
                    CustomerToleranceErrorOfIndicationPointSpecification errorOfIndicationSpecItem =
                        this.CurrentCertificate.Specification.CustomerErrorOfIndicationSpecs[i];
                    ErrorOfIndicationToleranceItem tolerance = this.ErrorOfIndicationTolerances[i];
                    tolerance.Tare = errorOfIndicationSpecItem.Tare;
                    // As in Restore, the tare is assigned first so that UpdateTestLoad computes
                    // Readability with the spec's tare.
                    tolerance.UpdateTestLoad(errorOfIndicationSpecItem.TestLoad);
                    tolerance.Tolerance = errorOfIndicationSpecItem.Tolerance;
                }
            }
        }

        public override void UpdateParentErrors()
        {
            base.UpdateParentErrors();
            // Raising Messages makes bindings re-read it after the base has updated the errors.
            this.RaisePropertyChanged(() => this.Messages);
        }

        public override void UpdateParentMessages()
        {
            base.UpdateParentMessages();
            // Raising Messages makes bindings re-read it after the base has updated the messages.
            this.RaisePropertyChanged(() => this.Messages);
        }

        /// <summary>
        /// Gathers the messages of every row in a fixed order: eccentricity, then repeatability,
        /// then error of indication. ToList turns them into a snapshot taken at call time.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<Core.Models.Message> GetChildMessages()
        {
            return this.EccentricityTolerances.SelectMany(x => x.Messages)
                .Concat(this.RepeatabilityTolerances.SelectMany(x => x.Messages))
                .Concat(this.ErrorOfIndicationTolerances.SelectMany(x => x.Messages))
                .ToList();
        }

        #endregion

        /// <summary>
        /// Valid only when the base is valid and every error-of-indication row is valid.
        /// Eccentricity and repeatability rows are not checked in this property.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (base.IsValid)
                {
                    return this.ErrorOfIndicationTolerances.All(x => x.IsValid);
                }

                return false;
            }
        }

        /// <summary>
        /// Shared base for the row types. Each row reaches its parent screen through Model, which
        /// every subclass constructor sets first. A row reports no child messages of its own.
        /// </summary>
        public abstract class ToleranceItem : BaseValidatingViewModel, System.ICloneable
        {
            #region Public Properties

            public ObservableDictionary<string, string> Translations
            {
                get
                {
                    // Reads through Model, so this throws if accessed before Model is assigned.
                    return this.Model.Translations;
                }
            }

            public CustomerToleranceViewModel Model { get; set; }

            #endregion

            public abstract object Clone();
            public override void UpdateParentErrors()
            {
                // A row has no parent chain of its own to update; it only asks bindings to re-read
                // its Messages.
                this.RaisePropertyChanged(() => this.Messages);
            }

            public override void UpdateParentMessages()
            {
                // Same as UpdateParentErrors: a row only asks bindings to re-read its Messages.
                this.RaisePropertyChanged(() => this.Messages);
            }

            public override System.Collections.Generic.IEnumerable<Core.Models.Message> GetChildMessages()
            {
                return Enumerable.Empty<Core.Models.Message>();
            }
        }

        /// <summary>
        /// Row for the single eccentricity tolerance. The constructor needs
        /// Model.CurrentCertificate.Device to be available, and it takes readability and format
        /// string from the device's default readability. Only a lower bound of 0 is set.
        /// </summary>
        [System.Serializable]
        public class EccentricityToleranceItem : ToleranceItem
        {
            public EccentricityToleranceItem(CustomerToleranceViewModel model)
            {
                this.Model = model;
                this.Readability = this.Model.CurrentCertificate.Device.GetReadability();
                this.FormatString = this.Readability.GetFormatString();

                this.Minimum = 0;
            }

            public int Position { get; set; }

            private double? _tolerance;

            public double? Tolerance
            {
                get
                {
                    return this._tolerance;
                }

                set
                {
                    this._tolerance = value;
                    this.RaisePropertyChanged(() => this.Tolerance);
                }
            }

            public double Readability { get; set; }

            public string FormatString { get; set; }

            public double Minimum { get; set; }

            public string UnitOfMeasure
            {
                get
                {
                    return this.Model.UnitOfMeasure;
                }
            }

            public override object Clone()
            {
                // Only Tolerance is copied. Readability and format string are recomputed by the
                // constructor, and Position stays at its default of 0.
                return new EccentricityToleranceItem(this.Model) { Tolerance = this.Tolerance };
            }
        }

        /// <summary>
        /// Row for one repeatability point. Its readability comes from the device once, at
        /// construction, and test loads are bounded by 0 and the device's maximum capacity.
        /// </summary>
        [System.Serializable]
        public class RepeatabilityToleranceItem : ToleranceItem
        {
            public RepeatabilityToleranceItem(CustomerToleranceViewModel model)
            {
                this.Model = model;
                this.Readability = this.Model.CurrentCertificate.Device.GetReadability();
                this.FormatString = this.Readability.GetFormatString();

                this.Minimum = 0;
                this.Maximum = this.Model.CurrentCertificate.Device.GetMaxCapacity();
            }

            public int Position { get; set; }

            private double? _testLoad;

            public double? TestLoad
            {
                get
                {
                    return this._testLoad;
                }

                set
                {
                    this._testLoad = value;
                    this.RaisePropertyChanged(() => this.TestLoad);
                    // Notifying the paired property as well lets bindings on Tolerance refresh
                    // when the test load changes.
                    this.RaisePropertyChanged(() => this.Tolerance);
                }
            }

            private double? _tolerance;

            public double? Tolerance
            {
                get
                {
                    return this._tolerance;
                }

                set
                {
                    this._tolerance = value;
                    this.RaisePropertyChanged(() => this.Tolerance);
                    // Notifying TestLoad as well lets bindings on the test load refresh when the
                    // tolerance changes.
                    this.RaisePropertyChanged(() => this.TestLoad);
                }
            }

            public double Readability { get; set; }

            public string FormatString { get; set; }

            public double Minimum { get; set; }

            public double Maximum { get; set; }

            public string UnitOfMeasure
            {
                get
                {
                    return this.Model.UnitOfMeasure;
                }
            }

            public override object Clone()
            {
                // Position is not copied, so a clone has Position 0.
                return new RepeatabilityToleranceItem(this.Model) { TestLoad = this.TestLoad, Tolerance = this.Tolerance };
            }
        }

        /// <summary>
        /// Row for one error-of-indication point. It tracks two readabilities that are recomputed
        /// as values change. TareReadability depends on the tare, and Readability depends on both
        /// the test load and the tare. Both start from the device's default readability.
        /// </summary>
        [System.Serializable]
        public class ErrorOfIndicationToleranceItem : ToleranceItem
        {
            public ErrorOfIndicationToleranceItem(CustomerToleranceViewModel model)
            {
                this.Model = model;
                this.TareReadability = this.Model.CurrentCertificate.Device.GetReadability();
                this.TareFormatString = this.TareReadability.GetFormatString();
                this.Readability = this.Model.CurrentCertificate.Device.GetReadability();
                this.FormatString = this.Readability.GetFormatString();

                this.Minimum = 0;
                this.Maximum = this.Model.CurrentCertificate.Device.GetMaxCapacity();
            }

            public int Position { get; set; }

            private double? _tare;

            public double? Tare
            {
                get
                {
                    return this._tare;
                }

                set
                {
                    // Routed through UpdateTare so that setting Tare by property or by binding
                    // converter has the same side effects.
                    this.UpdateTare(value);
                }
            }

            /// <summary>
            /// Update the tare value and save it out.
            /// This is for use by the binding converters when automatically saving is disabled.
            /// </summary>
            /// <param name="value">The new value to upadte to.</param>
            public void UpdateTare(double? value)
            {
                this._tare = value;
                this.RaisePropertyChanged(() => this.Tare);
                this.RaisePropertyChanged(() => this.TestLoad);
                this.RaisePropertyChanged(() => this.Tolerance);

                // The single-argument GetReadability is used for the tare, with an empty tare
                // treated as 0.
                this.TareReadability = this.Model.CurrentCertificate.Device.GetReadability(this.Tare.GetValueOrDefault());
                // Re-applies the current test load so that Readability is recomputed against the
                // new tare.
                this.UpdateTestLoad(this.TestLoad);
            }

            private double? _testLoad;

            public double? TestLoad
            {
                get
                {
                    return this._testLoad;
                }

                // Unlike UpdateTestLoad, this setter does not recompute Readability. Code that
                // needs the readability kept in step, such as Restore and the specification
                // prefill, calls UpdateTestLoad.
                set
                {
                    this._testLoad = value;
                    this.RaisePropertyChanged(() => this.Tare);
                    this.RaisePropertyChanged(() => this.TestLoad);
                    this.RaisePropertyChanged(() => this.Tolerance);
                }
            }

            /// <summary>
            /// Stores the test load and recomputes Readability from the test load and the tare,
            /// with an empty value of either treated as 0.
            /// </summary>
            public void UpdateTestLoad(double? value)
            {
                this._testLoad = value;
                this.RaisePropertyChanged(() => this.TestLoad);

                this.Readability = this.Model.CurrentCertificate.Device.GetReadability(this.TestLoad.GetValueOrDefault(), this.Tare.GetValueOrDefault());
            }

            private double? _tolerance;

            public double? Tolerance
            {
                get
                {
                    return this._tolerance;
                }

                set
                {
                    this._tolerance = value;
                    this.RaisePropertyChanged(() => this.Tolerance);
                    this.RaisePropertyChanged(() => this.TestLoad);
                }
            }

            private double _tareReadability;
            public double TareReadability
            {
                get
                {
                    return this._tareReadability;
                }

                set
                {
                    this._tareReadability = value;
                    this.RaisePropertyChanged(() => this.TareReadability);
                    // Keeps TareFormatString in step with each new tare readability.
                    this.TareFormatString = this._tareReadability.GetFormatString();
                }
            }

            public string TareFormatString { get; set; }

            private double _readability;

            public double Readability
            {
                get
                {
                    return this._readability;
                }

                set
                {
                    this._readability = value;
                    this.RaisePropertyChanged(() => this.Readability);
                    // Keeps FormatString in step with each new readability.
                    this.FormatString = this._readability.GetFormatString();
                }
            }

            public string FormatString { get; set; }

            public double Minimum { get; set; }

            public double Maximum { get; set; }

            public string UnitOfMeasure
            {
                get
                {
                    return this.Model.UnitOfMeasure;
                }
            }

            public override object Clone()
            {
                // The initializer runs in order, so Tare goes through UpdateTare while TestLoad is
                // still empty. The TestLoad setter that runs next does not recompute Readability.
                // The clone's Readability is therefore computed with a test load of 0 and the
                // copied tare.
                return new ErrorOfIndicationToleranceItem(this.Model) { Tare = this.Tare, TestLoad = this.TestLoad, Tolerance = this.Tolerance };
            }
        }
    }
}
