/*
 * Screen model where a technician picks which tests a certificate run includes (eccentricity,
 * weighing performance, repeatability and three report options) and sets their parameters.
 * InitializeViewModel fills the fields from the certificate's specification when its ShouldUse
 * flag is set, and otherwise turns every test on with defaults. Save writes the choices back to
 * the certificate, and Restore and ShouldDisplay reload them from it. Public setters pass through
 * VerifyAttributeChanged, which can ask for confirmation before spec-driven data is overridden.
 * The private Assign methods apply values directly, set cascading defaults and raise change
 * notifications. HaveChangesBeenMade compares the screen against the PreviousCopy snapshot taken
 * at the end of Save.
 */
namespace NorreRo.AlroLia.ViewModels
{
    using ISFS.WPF.Core.DataModels;
    using NorreRo.Core.Common;
    using NorreRo.Core.Models;
    using NorreRo.Core.ViewModels;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.ALROLIA.Models;
    using PRIRONOR.Certificates.ALROLIA.Models.Specification;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Members reached through this but not declared here, such as CurrentCertificate,
    /// Translations, PreviousCopy, IsEditingEnabled and ProxyAccess, come from the base class.
    /// </summary>
    public class TestSelectionViewModel : AlroLiaBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Held false while InitializeViewModel runs. This lets the setters used there apply values
        /// directly, without the spec-reset prompt in VerifyAttributeChanged.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Cache behind the UtilitiesWrapper property. It is filled on first access.
        /// </summary>
        private IDsmUtilitiesWrapper _utilitiesWrapper;
        private bool _performEccentricity;
        private bool _singlePlatform;
        private bool _useSections;
        private bool _useMidSpans;
        /// <summary>
        /// Set to true once the user accepts the spec-reset prompt, and after that
        /// VerifyAttributeChanged applies edits without asking. Nothing in this class sets it back
        /// to false.
        /// </summary>
        private bool hasUserClearedSpecData;
        private bool _useIndividualLoadCells;
        /// <summary>
        /// Section counts for the three platform groups. AssignSinglePlatform resets them to 5/0/0
        /// for a single platform or 2/2/3 for several platforms.
        /// </summary>
        private int _numberOfEccentricitySections1;
        private int _numberOfEccentricitySections2;
        private int _numberOfEccentricitySections3;
        private bool _useSubstitutionMethodEccentricity;
        /// <summary>
        /// One of the items in SubstitutionOptions, or null when eccentricity substitution is off
        /// or no item matched.
        /// </summary>
        private EnumListItem<SubstitutionMethodOptions> _substitutionMethodEccentricity;
        private bool _performWeighingPerformanceTest;
        private int _numberOfWeighingPerformanceTestPoints;
        private bool _performDecreasingWeighingPerformanceTest;
        private int _numberOfDecreasingWeighingPerformanceTestPoints;
        private bool _useSubstitutionMethodWeighingPerformance;
        private EnumListItem<SubstitutionMethodOptions> _substitutionMethodWeighingPerformance;
        private bool _performRepeatability;
        private int _numberOfRepeatabilityTestPoints;
        private bool _performScaleConditionReport;
        private bool _performServiceRecommendations;
        private bool _performAdditionalTestProcedures;
        /// <summary>
        /// The five _can* fields hold the inverse of the technician's matching flags. Their public
        /// getters also require IsEditingEnabled.
        /// </summary>
        private bool _canPerformWeighingPerformance;
        private bool _canSelectScaleConditionReport;
        private bool _canSelectServiceRecommendations;
        private bool _canSelectAdditionalTestProcedures;
        private bool _canSelectRepeatAbilityTest;

        #endregion Fields

        #region Properties

        #region Auto Generated

        /// <summary>
        /// Inclusive range 2..10, which gives nine choices and includes the single-platform default
        /// of 5.
        /// </summary>
        public IList<int> SinglePlatformNumberOfSectionsOptions { get; set; }

        /// <summary>
        /// Inclusive range 1..4. It includes the multi-platform default of 2 for groups 1 and 2.
        /// </summary>
        public IList<int> MultiPlatform1And2NumberOfSectionsOptions { get; set; }

        /// <summary>
        /// Inclusive range 0..4. Zero is allowed here, and 3 is the multi-platform default for
        /// group 3.
        /// </summary>
        public IList<int> MultiPlatform3NumberOfSectionsOptions { get; set; }

        /// <summary>
        /// Rebuilt by UpdateLists in InitializeViewModel. The two substitution selections are
        /// looked up from this list by enum value in several methods, so it must be filled before
        /// those lookups run.
        /// </summary>
        public ObservableCollection<EnumListItem<SubstitutionMethodOptions>> SubstitutionOptions { get; set; }

        #endregion Auto Generated

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Leaves the header, the footer and all option lists unassigned.
        /// </summary>
        public TestSelectionViewModel()
        {
        }

        /// <summary>
        /// Creates the header and footer against this instance and fills the section option lists.
        /// SubstitutionOptions is created later, in InitializeViewModel.
        /// </summary>
        public TestSelectionViewModel(IOVscCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            this.Header = new OVsCertificateHeaderViewModel(this, screenName);
            this.Footer = new FooterViewModel(this);

            // GetListOfInts includes both ends, so (2, 10) yields 2, 3, … 10.
            this.SinglePlatformNumberOfSectionsOptions = this.GetListOfInts(2, 10);
            this.MultiPlatform1And2NumberOfSectionsOptions = this.GetListOfInts(1, 4);
            this.MultiPlatform3NumberOfSectionsOptions = this.GetListOfInts(0, 4);
        }

        #endregion Constructors

        /// <summary>
        /// The first read resolves the wrapper through ProxyAccess and stores it in the field.
        /// Later reads return the cached instance.
        /// </summary>
        public IDsmUtilitiesWrapper UtilitiesWrapper { get { return this._utilitiesWrapper ?? (this._utilitiesWrapper = this.ProxyAccess.Get<IDsmUtilitiesWrapper>()); } }

        /// <summary>
        /// Builds the list by counting up from min to max, both ends included. For example, (0, 4)
        /// gives 0, 1, 2, 3, 4, and a min greater than max gives an empty list.
        /// </summary>
        private IList<int> GetListOfInts(int min, int max)
        {
            var returnList = new List<int>();

            for (int i = min; i <= max; i++)
            {
                returnList.Add(i);
            }

            return returnList;
        }

        public override void InitializeViewModel()
        {
            // Cleared before any property is set, so every setter call below applies at once
            // through VerifyAttributeChanged's direct branch instead of prompting.
            this.isInitialized = false;
            base.InitializeViewModel();

            AlroLiaSpecificationData spec = this.CurrentCertificate.Specification;
            // Technician settings read here later decide which test checkboxes stay selectable.
            PRIRONOR.Certificates.Common.Processes.ITechnicianInfo technicianInfo = Core.Proxy.Current.Get<PRIRONOR.Certificates.Common.Processes.ITechnicianInfo>();
            
            // Must exist before UpdateLists fills it and before the FirstOrDefault lookups below.
            // Otherwise those lookups would find nothing.
            this.SubstitutionOptions = new ObservableCollection<EnumListItem<SubstitutionMethodOptions>>();
            this.UpdateLists();

            // When spec data governs, each test's flag and details are copied from it. Otherwise
            // every test is switched on with cascading defaults.
            if (this.CurrentCertificate.Specification.ShouldUse)
            {

                // Setting this to true runs AssignPerformEccentricity's cascade: single platform,
                // 5/0/0 sections, individual load cells on, mid-spans and sections off. The lines
                // below then overwrite these with spec values.
                this.PerformEccentricity = spec.PerformEccentricity;
                if (spec.PerformEccentricity)
                {
                    // SinglePlatform resets all three section counts, so it has to be set before
                    // the counts are copied. Reversing the order would lose the spec counts.
                    this.SinglePlatform = spec.TypeOfEccentricityPlatform == PlatformType.SinglePlatform;
                    this.UseSections = spec.UseSectionPositions;
                    this.UseMidSpans = spec.UseMidSpanPositions;
                    this.UseIndividualLoadCells = spec.UseIndividualLoadCells;
                    // Each count is read with .Value. The spec must therefore hold all three
                    // counts whenever PerformEccentricity is true.
                    this.NumberOfEccentricitySections1 = spec.NumberOfEccentricitySections1.Value;
                    this.NumberOfEccentricitySections2 = spec.NumberOfEccentricitySections2.Value;
                    this.NumberOfEccentricitySections3 = spec.NumberOfEccentricitySections3.Value;
                    this.UseSubstitutionMethodEccentricity = spec.UseSubstitutionMethodEccentricity;

                    // Matches the stored enum value against the list items. If no item matches,
                    // the selection becomes null.
                    this.SubstitutionMethodEccentricity = this.SubstitutionOptions.FirstOrDefault(x => x.Value == spec.SubstitutionMethodEccentricity);
                }

                // Enabling repeatability first sets 3 points through the cascade, and the spec's
                // count then replaces it.
                this.PerformRepeatability = spec.PerformRepeatability;
                if (spec.PerformRepeatability)
                {
                    this.NumberOfRepeatabilityTestPoints = spec.NumberOfRepeatabilityTestPoints.Value;
                }

                // Weighing-performance fields are loaded from the spec only for OIML certificates.
                // For other types this branch leaves them as they are.
                if (this.IsOIMLCertificate)
                {
                    this.PerformWeighingPerformanceTest = spec.PerformWeighingPerformanceTest;
                    if (spec.PerformWeighingPerformanceTest)
                    {
                        this.UseSubstitutionMethodWeighingPerformance = spec.UseSubstitutionMethodWeighingPerformance;
                        // Reads the same specification object as spec, through CurrentCertificate.
                        this.SubstitutionMethodWeighingPerformance = this.SubstitutionOptions.FirstOrDefault(x => x.Value == this.CurrentCertificate.Specification.SubstitutionMethodWeighingPerformance);
                        this.NumberOfWeighingPerformanceTestPoints = spec.NumberOfWeighingPerformanceTestPoints.Value;

                        this.PerformDecreasingWeighingPerformanceTest = spec.PerformDecreasingWeighingPerformanceTest;
                        // The decreasing count is copied even when the spec's PerformDecreasing
                        // flag is false.
                        this.NumberOfDecreasingWeighingPerformanceTestPoints = spec.NumberOfDecreasingWeighingPerformanceTestPoints.Value;
                    }
                    else
                    {
                        // The weighing test stays off here, but its counts still get the
                        // certificate's minimums. Decreasing is preset to on, so turning the test
                        // on later starts from usable values.
                        this.NumberOfWeighingPerformanceTestPoints = this.CurrentCertificate.MinWeighingPerformanceIncreasingTestPoints;
                        this.PerformDecreasingWeighingPerformanceTest = true;
                        this.NumberOfDecreasingWeighingPerformanceTestPoints = this.CurrentCertificate.MinWeighingPerformanceDecreasingTestPoints;
                    }
                }

                this.PerformAdditionalTestProcedures = spec.PerformAdditionalTestProcedures;
                this.PerformScaleConditionReport = spec.PerformScaleConditionReport;
                this.PerformServiceRecommendations = spec.PerformServiceRecommendations;
            }
            else
            {
                // Each setter here runs its Assign cascade. This gives the defaults: single
                // platform with 5/0/0 sections, 3 repeatability points, and weighing-performance
                // minimums with decreasing on.
                this.PerformEccentricity = true;
                this.PerformWeighingPerformanceTest = true;
                this.PerformRepeatability = true;
                this.PerformScaleConditionReport = true;
                this.PerformAdditionalTestProcedures = true;
                this.PerformServiceRecommendations = true;
                if (this.IsOIMLCertificate)
                {
                    // The cascade from PerformWeighingPerformanceTest above has already set this
                    // to true.
                    this.PerformDecreasingWeighingPerformanceTest = true;
                }
            }

            // Inverted: a true technician flag disables the matching checkbox. For example,
            // VsaPerformRepeatabilityTest = true makes CanSelectRepeatAbilityTest false.
            this.CanPerformWeighingPerformance = !technicianInfo.VsaPerformWeighingPerformanceTest;
            this.CanSelectRepeatAbilityTest = !technicianInfo.VsaPerformRepeatabilityTest;
            this.CanSelectAdditionalTestProcedures = !technicianInfo.VsaPerformAdditionalTestingProcedures;
            this.CanSelectScaleConditionReport = !technicianInfo.VsaPerformScaleConditionReport;
            this.CanSelectServiceRecommendations = !technicianInfo.VsaPerformServiceRecommendationReport;

            // Set last, so that only edits made after initialization go through the spec-reset
            // prompt.
            this.isInitialized = true;
        }

        private void UpdateLists()
        {
            // Clearing first keeps a repeat InitializeViewModel from adding duplicate entries.
            this.SubstitutionOptions.Clear();
            // Each label is looked up in Translations using the enum member's name as the key.
            this.SubstitutionOptions.Add(new EnumListItem<SubstitutionMethodOptions>(SubstitutionMethodOptions.Full, this.Translations[SubstitutionMethodOptions.Full.ToString()]));
            this.SubstitutionOptions.Add(new EnumListItem<SubstitutionMethodOptions>(SubstitutionMethodOptions.Mixed, this.Translations[SubstitutionMethodOptions.Mixed.ToString()]));
            this.SubstitutionOptions.Add(new EnumListItem<SubstitutionMethodOptions>(SubstitutionMethodOptions.Partial, this.Translations[SubstitutionMethodOptions.Partial.ToString()]));
        }

        protected override void Save()
        {
            // The base save runs before this screen's values are written to the certificate.
            base.Save();
            // The tests that follow are the as-found pass (the decision then picks the as-left one).
            this.CurrentCertificate.CurrentOption = Options.AsFound;

            // An id is generated only once per certificate. Later saves keep the existing one.
            if (this.CurrentCertificate.CertificateId == null)
            {
                var userName = this.UtilitiesWrapper.GetDsmUserName();
                var counter = Core.Common.CertificateCounterAccess.GetCounter();
                var repair = string.Empty;				
                // The counter is padded to three digits and the date is formatted as MMddyy. For
                // example, user U, counter 7 and code C give "U-007-" followed by six date digits
                // and "-C".
                this.CurrentCertificate.CertificateId = $"{userName}-{counter:000}-{DateTime.Now.ToString("MMddyy")}-{this.CurrentCertificate.Code}{repair}";
                // The counter is read and incremented in two separate calls. Incrementing after
                // the id is built means the next certificate gets the next number.
                Core.Common.CertificateCounterAccess.IncrementCounter();
            }

            // The Perform flag is always written, but the test's details only when it is on.
            // Turning a test off leaves its earlier details in the certificate.
            this.CurrentCertificate.PerformEccentricity = this.PerformEccentricity;
            if (this.PerformEccentricity)
            {
                // A false SinglePlatform is stored as MultiPlatform, since the flag only tells
                // these two cases apart.
                this.CurrentCertificate.Eccentricity.PlatformType = this.SinglePlatform ? PlatformType.SinglePlatform : PlatformType.MultiPlatform;
                this.CurrentCertificate.Eccentricity.UseMidSpanPositions = this.UseMidSpans;
                this.CurrentCertificate.Eccentricity.UseIndividualLoadCells = this.UseIndividualLoadCells;
                this.CurrentCertificate.Eccentricity.UseSectionPositions = this.UseSections;
                this.CurrentCertificate.Eccentricity.NumberOfSections1 = this.NumberOfEccentricitySections1;
                this.CurrentCertificate.Eccentricity.NumberOfSections2 = this.NumberOfEccentricitySections2;
                this.CurrentCertificate.Eccentricity.NumberOfSections3 = this.NumberOfEccentricitySections3;
                this.CurrentCertificate.Eccentricity.UseSubstitutionMethod = this.UseSubstitutionMethodEccentricity;

                // The substitution method is written only when substitution is used. Otherwise the
                // certificate keeps its previous method.
                if (this.UseSubstitutionMethodEccentricity)
                {
                    this.CurrentCertificate.Eccentricity.SubstitutionMethod = this.SubstitutionMethodEccentricity.Value;
                }
            }

            this.CurrentCertificate.PerformWeighingPerformance = this.PerformWeighingPerformanceTest;
            if (this.PerformWeighingPerformanceTest)
            {
                this.CurrentCertificate.WeighingPerformance.IncreasingTestPoints = this.NumberOfWeighingPerformanceTestPoints;
                this.CurrentCertificate.WeighingPerformance.PerformDecreasing = this.PerformDecreasingWeighingPerformanceTest;
                // Stored as 0 when decreasing is off. ShouldDisplay skips counts of 0, so this
                // zero is never copied back to the screen.
                this.CurrentCertificate.WeighingPerformance.DecreasingTestPoints = this.PerformDecreasingWeighingPerformanceTest ? this.NumberOfDecreasingWeighingPerformanceTestPoints : 0;
                this.CurrentCertificate.WeighingPerformance.UseSubstitutionMethod = this.UseSubstitutionMethodWeighingPerformance;
                if (this.UseSubstitutionMethodWeighingPerformance)
                {
                    this.CurrentCertificate.WeighingPerformance.SubstitutionMethod = this.SubstitutionMethodWeighingPerformance.Value;
                    // The number of substitution points is fixed at 1 whenever substitution is
                    // used for weighing performance.
                    this.CurrentCertificate.WeighingPerformance.NumberOfSubPoints = 1;
                }
            }

            this.CurrentCertificate.PerformRepeatability = this.PerformRepeatability;
            if (this.PerformRepeatability)
            {
                this.CurrentCertificate.Repeatability.TestPoints = this.NumberOfRepeatabilityTestPoints;
            }

            this.CurrentCertificate.PerformScaleConditionReport = this.PerformScaleConditionReport;
            this.CurrentCertificate.PerformServiceRecommendations = this.PerformServiceRecommendations;
            this.CurrentCertificate.PerformAdditionalTestProcedures = this.PerformAdditionalTestProcedures;

            // The snapshot is taken after the certificate is updated, so HaveChangesBeenMade then
            // measures edits against what was just saved.
            this.PreviousCopy = this.Clone();
        }

        /// <summary>
        /// Reloads the screen from the certificate through the Assign methods, which bypass the
        /// spec popup. The cascading defaults in AssignPerformX run first, and the stored values
        /// then overwrite them.
        /// </summary>
        public override void Restore(Options option)
        {
            // Restore never goes through VerifyAttributeChanged, so reloading cannot raise the
            // spec-reset prompt.
            base.Restore(option);

            this.AssignPerformEccentricity(this.CurrentCertificate.PerformEccentricity);
            if (this.CurrentCertificate.PerformEccentricity)
            {
                // AssignSinglePlatform resets the section counts, so the stored counts are
                // assigned after it.
                this.AssignSinglePlatform(this.CurrentCertificate.Eccentricity.PlatformType == PlatformType.SinglePlatform);
                this.AssignUseSections(this.CurrentCertificate.Eccentricity.UseSectionPositions);
                this.AssignUseMidSpand(this.CurrentCertificate.Eccentricity.UseMidSpanPositions);
                this.AssignUseIndividualLoadCells(this.CurrentCertificate.Eccentricity.UseIndividualLoadCells);
                this.AssignNumberOfEccentricitySection1(this.CurrentCertificate.Eccentricity.NumberOfSections1);
                this.AssignNumberOfEccentricitySections2(this.CurrentCertificate.Eccentricity.NumberOfSections2);
                this.AssignNumberOfEccentricitySections3(this.CurrentCertificate.Eccentricity.NumberOfSections3);
                // Turning substitution off here also clears the selection. The next line then
                // looks the stored method up again.
                this.AssignSubstitutionMethodEccentricity(this.CurrentCertificate.Eccentricity.UseSubstitutionMethod);
                this.AssignSelectedSubstitutionMethodEccentricity(this.SubstitutionOptions.FirstOrDefault(x => x.Value == this.CurrentCertificate.Eccentricity.SubstitutionMethod));
            }

            // Enabling weighing performance presets the minimum counts, and the assignments below
            // then replace them with the stored counts.
            this.AssignPerformWeighningPerformance(this.CurrentCertificate.PerformWeighingPerformance);
            if (this.CurrentCertificate.PerformWeighingPerformance)
            {
                this.AssignNumberOfWeighingPerformanceTestPoints(this.CurrentCertificate.WeighingPerformance.IncreasingTestPoints);
                this.AssignPerformDecreasingWeighingPerformanceTest(this.CurrentCertificate.WeighingPerformance.PerformDecreasing);
                this.AssignNumberOfDecreasingWeighingPerformanceTestPoints(this.CurrentCertificate.WeighingPerformance.DecreasingTestPoints);
                this.AssignWeighningPerformanceSubstitution(this.CurrentCertificate.WeighingPerformance.UseSubstitutionMethod);
                this.AssignSubstitutionMethodWeighingPerformance(this.SubstitutionOptions.FirstOrDefault(x => x.Value == this.CurrentCertificate.WeighingPerformance.SubstitutionMethod));
            }

            // Enabling repeatability presets 3 points, and the stored count overwrites it.
            this.AssignPerformRepeatability(this.CurrentCertificate.PerformRepeatability);
            if (this.CurrentCertificate.PerformRepeatability)
            {
                this.AssignNumberOfRepeatabilityPoints(this.CurrentCertificate.Repeatability.TestPoints);
            }

            this.AssignPerformScaleConditionReport(this.CurrentCertificate.PerformScaleConditionReport);
            this.AssignPerformServiceRecommendations(this.CurrentCertificate.PerformServiceRecommendations);            
            this.AssignPerformAdditionalTestProcedures(this.CurrentCertificate.PerformAdditionalTestProcedures);
        }
         
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            // The result is built with OR, so the base result and each field check can only add to
            // it.
            bool returnValue = base.HaveChangesBeenMade(copy);

            TestSelectionViewModel previous = copy as TestSelectionViewModel;
            if (previous == null)
            {
                // A copy of another type yields false, whatever the base comparison returned.
                return false;
            }

            // Flags and section counts count as changed whenever they differ from the snapshot.
            returnValue |= this.PerformEccentricity != previous.PerformEccentricity;
            returnValue |= this.SinglePlatform != previous.SinglePlatform;
            returnValue |= this.UseMidSpans != previous.UseMidSpans;
            returnValue |= this.UseSections != previous.UseSections;
            returnValue |= this.UseIndividualLoadCells != previous.UseIndividualLoadCells;
            returnValue |= this.NumberOfEccentricitySections1 != previous.NumberOfEccentricitySections1;
            returnValue |= this.NumberOfEccentricitySections2 != previous.NumberOfEccentricitySections2;
            returnValue |= this.NumberOfEccentricitySections3 != previous.NumberOfEccentricitySections3;
            // This needs a difference both from the snapshot and from the certificate. A value
            // that ShouldDisplay copied in from the certificate therefore doesn't count as an
            // edit.
            returnValue |= this.UseSubstitutionMethodEccentricity != previous.UseSubstitutionMethodEccentricity && this.UseSubstitutionMethodEccentricity != this.CurrentCertificate.Eccentricity.UseSubstitutionMethod;
            // The selection counts as changed only when the certificate holds a method and the
            // selection differs from the list item matching that method.
            returnValue |= this.SubstitutionMethodEccentricity != previous.SubstitutionMethodEccentricity && this.CurrentCertificate.Eccentricity.SubstitutionMethod.HasValue && this.SubstitutionMethodEccentricity != this.SubstitutionOptions.FirstOrDefault(x => x.Value == this.CurrentCertificate.Eccentricity.SubstitutionMethod.Value);
            returnValue |= this.PerformWeighingPerformanceTest != previous.PerformWeighingPerformanceTest;
            // Example: snapshot 3 points, certificate 5, screen 5. The first test (3 != 5) is
            // true, but the certificate test (5 != 5) is false, so this is not reported as a
            // change.
            returnValue |= this.NumberOfWeighingPerformanceTestPoints != previous.NumberOfWeighingPerformanceTestPoints && this.CurrentCertificate.WeighingPerformance != null && this.NumberOfWeighingPerformanceTestPoints != this.CurrentCertificate.WeighingPerformance.IncreasingTestPoints;
            returnValue |= this.PerformDecreasingWeighingPerformanceTest != previous.PerformDecreasingWeighingPerformanceTest;
            returnValue |= this.NumberOfDecreasingWeighingPerformanceTestPoints != previous.NumberOfDecreasingWeighingPerformanceTestPoints && this.CurrentCertificate.WeighingPerformance != null && this.NumberOfDecreasingWeighingPerformanceTestPoints != this.CurrentCertificate.WeighingPerformance.DecreasingTestPoints;
            returnValue |= this.UseSubstitutionMethodWeighingPerformance != previous.UseSubstitutionMethodWeighingPerformance && this.CurrentCertificate.WeighingPerformance != null && this.UseSubstitutionMethodWeighingPerformance != this.CurrentCertificate.WeighingPerformance.UseSubstitutionMethod;
            returnValue |= this.SubstitutionMethodWeighingPerformance != previous.SubstitutionMethodWeighingPerformance && this.CurrentCertificate.WeighingPerformance != null && this.CurrentCertificate.WeighingPerformance.SubstitutionMethod.HasValue && this.SubstitutionMethodWeighingPerformance != this.SubstitutionOptions.FirstOrDefault(x => x.Value == this.CurrentCertificate.WeighingPerformance.SubstitutionMethod.Value);
            returnValue |= this.PerformRepeatability != previous.PerformRepeatability;
            // The Repeatability null check guards the TestPoints read that follows.
            returnValue |= this.NumberOfRepeatabilityTestPoints != previous.NumberOfRepeatabilityTestPoints && this.CurrentCertificate.Repeatability != null && this.NumberOfRepeatabilityTestPoints != this.CurrentCertificate.Repeatability.TestPoints;
            returnValue |= this.PerformScaleConditionReport != previous.PerformScaleConditionReport;
            returnValue |= this.PerformServiceRecommendations != previous.PerformServiceRecommendations;
            returnValue |= this.PerformAdditionalTestProcedures != previous.PerformAdditionalTestProcedures;
            
            return returnValue;
        }

        #region overrided functions

        /// <summary>
        /// The screen adds nothing to the parent's errors.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        /// <summary>
        /// The screen adds no messages to the parent.
        /// </summary>
        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// The screen has no child messages to report.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        #endregion overrided functions

        #region Atributes

        public bool IsOIMLCertificate
        {
            get
            {
                // A null certificate type is compared as the enum's default value.
                return (this.CurrentCertificate.VehicleScaleCertificateType.GetValueOrDefault() == VehicleScaleCertificateTypes.Oiml);
            }
        }

        public bool PerformEccentricity
        {
            get { return this._performEccentricity; }

            set
            {
                // Like the other setters here, this routes through VerifyAttributeChanged, which
                // may apply the value now, after confirmation, or not at all.
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignPerformEccentricity((bool)val);

                }, value);
            }
        }

        /// <summary>
        /// Applies the flag without prompting. Restore and InitializeViewModel rely on its cascade.
        /// </summary>
        private void AssignPerformEccentricity(bool value)
        {
            this._performEccentricity = value;

            this.RaisePropertyChanged(() => this.PerformEccentricity);

            // Only enabling resets the detail settings. Disabling keeps the platform, positions
            // and counts as they were.
            if (this._performEccentricity)
            {
                // AssignSinglePlatform(true) also resets the section counts to 5/0/0.
                this.AssignSinglePlatform(true);
                this.AssignUseIndividualLoadCells(true);
                this.AssignUseMidSpand(false);
                this.AssignUseSections(false);
            }
        }

        public bool SinglePlatform
        {
            get { return this._singlePlatform; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignSinglePlatform((bool)val);

                }, value);
            }
        }

        /// <summary>
        /// Sets the platform type and resets the three section counts to that type's defaults. Any
        /// caller that wants other counts must assign them afterwards.
        /// </summary>
        private void AssignSinglePlatform(bool value)
        {
            this._singlePlatform = value;

            // Single platform gives 5/0/0, where 5 falls in the 2..10 options. Multi-platform
            // gives 2/2/3, which fall in the 1..4 and 0..4 options.
            if (this._singlePlatform)
            {
                this.AssignNumberOfEccentricitySection1(5);
                this.AssignNumberOfEccentricitySections2(0);
                this.AssignNumberOfEccentricitySections3(0);
            }
            else
            {
                this.AssignNumberOfEccentricitySection1(2);
                this.AssignNumberOfEccentricitySections2(2);
                this.AssignNumberOfEccentricitySections3(3);
            }

            // Raised after the counts change, so every count notification has already been sent
            // when SinglePlatform's notification arrives.
            this.RaisePropertyChanged(() => this.SinglePlatform);
        }

        public bool UseSections
        {
            get
            {
                return this._useSections;
            }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignUseSections((bool)val);

                }, value);
            }
        }

        /// <summary>
        /// Raises notifications for all three position flags, as the other two position setters do.
        /// Bindings on any of the three re-read whenever one changes.
        /// </summary>
        private void AssignUseSections(bool value)
        {
            this._useSections = value;
            this.RaisePropertyChanged(() => this.UseSections);
            this.RaisePropertyChanged(() => this.UseMidSpans);
            this.RaisePropertyChanged(() => this.UseIndividualLoadCells);
        }

        public bool UseMidSpans
        {
            get { return this._useMidSpans; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignUseMidSpand((bool)val);

                }, value);
            }
        }

        /// <summary>
        /// Stores the mid-span flag and notifies for all three position flags.
        /// </summary>
        private void AssignUseMidSpand(bool value)
        {
            this._useMidSpans = value;
            this.RaisePropertyChanged(() => this.UseSections);
            this.RaisePropertyChanged(() => this.UseMidSpans);
            this.RaisePropertyChanged(() => this.UseIndividualLoadCells);
        }

        /// <summary>
        /// Central gate for every user edit. Returns whether the action ran before this method
        /// returned.
        /// </summary>
        private bool VerifyAttributeChanged(Action<object> action, object value)
        {
            var hasChanged = false;

            // The prompt applies only when spec data is in use, initialization has finished and
            // the user hasn't yet accepted clearing the spec data.
            if (this.CurrentCertificate.Specification.ShouldUse && this.isInitialized && !this.hasUserClearedSpecData)
            {
                // If DisplayPopup is false, the edit is neither applied nor prompted, and the
                // method returns false.
                if (PopupDispatcher.Instance.DisplayPopup)
                {
                    // The callback does the work only on confirmation. It marks the spec data as
                    // cleared, applies the value and calls ForceShouldUse on the specification.
                    ScreenEventManager.RaiseVerifyChange(this.Translations["SpecDataReset"], () =>
                        {
                            this.hasUserClearedSpecData = true;
                            // hasChanged is true on return only if the confirmation callback ran
                            // before RaiseVerifyChange returned.
                            hasChanged = true;
                            action(value);
                            this.CurrentCertificate.Specification.ForceShouldUse();
                        });
                }

                // Cleared whether or not a prompt was raised. Later calls in this branch skip the
                // prompt until DisplayPopup is set true again.
                PopupDispatcher.Instance.DisplayPopup = false;
            }
            else
            {
                // Without spec data, during initialization or after the user cleared the spec
                // data, the value is applied directly.
                action(value);
                hasChanged = true;
            }
            return hasChanged;
        }

        public bool UseIndividualLoadCells
        {
            get { return this._useIndividualLoadCells; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignUseIndividualLoadCells((bool)val);
                }, value);
            }
        }

        /// <summary>
        /// Stores the load-cell flag and notifies for all three position flags.
        /// </summary>
        private void AssignUseIndividualLoadCells(bool value)
        {
            this._useIndividualLoadCells = value;
            this.RaisePropertyChanged(() => this.UseSections);
            this.RaisePropertyChanged(() => this.UseMidSpans);
            this.RaisePropertyChanged(() => this.UseIndividualLoadCells);
        }

        public int NumberOfEccentricitySections1
        {
            get
            {
                return this._numberOfEccentricitySections1;
            }

            set
            {
                // The integer and selection setters react to a rejected or pending edit. They
                // queue a PropertyChanged at SystemIdle, which makes the bound control read the
                // field again and show the value still held.
                if (!this.VerifyAttributeChanged((val) =>
                {
                    this.AssignNumberOfEccentricitySection1((int)val);

                }, value))
                {
                    // BeginInvoke runs this later on the UI dispatcher, after the current work,
                    // rather than inside the setter.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                      {
                          this.RaisePropertyChanged(() => this.NumberOfEccentricitySections1);
                      }), DispatcherPriority.SystemIdle, null);
                }
            }
        }

        /// <summary>
        /// Stores group 1's count without prompting. AssignSinglePlatform, Restore and the setter
        /// all use it.
        /// </summary>
        private void AssignNumberOfEccentricitySection1(int value)
        {
            this._numberOfEccentricitySections1 = value;
            this.RaisePropertyChanged(() => this.NumberOfEccentricitySections1);
        }

        public int NumberOfEccentricitySections2
        {
            get
            {
                return this._numberOfEccentricitySections2;
            }

            set
            {
                if (!this.VerifyAttributeChanged((val) =>
                {
                    this.AssignNumberOfEccentricitySections2((int)val);

                }, value))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.RaisePropertyChanged(() => this.NumberOfEccentricitySections2);
                    }), DispatcherPriority.SystemIdle, null);
                }
            }
        }

        private void AssignNumberOfEccentricitySections2(int value)
        {
            this._numberOfEccentricitySections2 = value;
            this.RaisePropertyChanged(() => this.NumberOfEccentricitySections2);
        }

        public int NumberOfEccentricitySections3
        {
            get
            {
                return this._numberOfEccentricitySections3;
            }

            set
            {
                if (!this.VerifyAttributeChanged((val) =>
                {
                    this.AssignNumberOfEccentricitySections3((int)val);

                }, value))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.RaisePropertyChanged(() => this.NumberOfEccentricitySections3);
                    }), DispatcherPriority.SystemIdle, null);
                }
            }
        }

        private void AssignNumberOfEccentricitySections3(int value)
        {
            this._numberOfEccentricitySections3 = value;
            this.RaisePropertyChanged(() => this.NumberOfEccentricitySections3);
        }

        public bool UseSubstitutionMethodEccentricity
        {
            get { return this._useSubstitutionMethodEccentricity; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignSubstitutionMethodEccentricity((bool)val);

                }, value);
            }
        }

        /// <summary>
        /// Turning substitution off also clears the selected method. The CanChange notification
        /// lets a control bound to it re-evaluate.
        /// </summary>
        private void AssignSubstitutionMethodEccentricity(bool value)
        {
            this._useSubstitutionMethodEccentricity = value;
            this.RaisePropertyChanged(() => this.UseSubstitutionMethodEccentricity);
            this.RaisePropertyChanged(() => this.CanChangeSubstitutionMethodEccentricity);
            if (!this.UseSubstitutionMethodEccentricity)
            {
                this.AssignSelectedSubstitutionMethodEccentricity(null);
            }
        }

        public EnumListItem<SubstitutionMethodOptions> SubstitutionMethodEccentricity
        {
            get
            {
                return this._substitutionMethodEccentricity;
            }

            set
            {
                if (!this.VerifyAttributeChanged((val) =>
                {
                    this.AssignSelectedSubstitutionMethodEccentricity((EnumListItem<SubstitutionMethodOptions>)val);

                }, value))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.RaisePropertyChanged(() => this.SubstitutionMethodEccentricity);
                    }), DispatcherPriority.SystemIdle, null);
                }
            }
        }

        /// <summary>
        /// Stores the selection, notifies, and runs validation on it through the base class.
        /// </summary>
        private void AssignSelectedSubstitutionMethodEccentricity(EnumListItem<SubstitutionMethodOptions> value)
        {
            this._substitutionMethodEccentricity = value;
            this.RaisePropertyChanged(() => this.SubstitutionMethodEccentricity);
            this.ValidateProperty(() => this.SubstitutionMethodEccentricity); 
        }

        public bool CanChangeSubstitutionMethodEccentricity
        {
            // Editable only while substitution is on and editing is enabled.
            get { return (this.UseSubstitutionMethodEccentricity && this.IsEditingEnabled); }
        }

        public bool PerformWeighingPerformanceTest
        {
            get { return this._performWeighingPerformanceTest; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignPerformWeighningPerformance((bool)val);

                }, value);
            }
        }

        /// <summary>
        /// Enabling resets the increasing and decreasing counts to the certificate's minimums and
        /// turns decreasing on. Disabling leaves them as they were.
        /// </summary>
        private void AssignPerformWeighningPerformance(bool value)
        {
            this._performWeighingPerformanceTest = value;
            this.RaisePropertyChanged(() => this.PerformWeighingPerformanceTest);
            if (this._performWeighingPerformanceTest)
            {
                this.AssignNumberOfWeighingPerformanceTestPoints(this.CurrentCertificate.MinWeighingPerformanceIncreasingTestPoints);
                this.AssignPerformDecreasingWeighingPerformanceTest(true);
                this.AssignNumberOfDecreasingWeighingPerformanceTestPoints(this.CurrentCertificate.MinWeighingPerformanceDecreasingTestPoints);
            }
        }

        public int NumberOfWeighingPerformanceTestPoints
        {
            get
            {
                return this._numberOfWeighingPerformanceTestPoints;
            }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignNumberOfWeighingPerformanceTestPoints((int)val);

                }, value);
            }
        }

        private void AssignNumberOfWeighingPerformanceTestPoints(int value)
        {
            this._numberOfWeighingPerformanceTestPoints = value;
            this.RaisePropertyChanged(() => this.NumberOfWeighingPerformanceTestPoints);
        }

        public bool PerformDecreasingWeighingPerformanceTest
        {
            get { return this._performDecreasingWeighingPerformanceTest; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignPerformDecreasingWeighingPerformanceTest((bool)val);

                }, value);
            }
        }

        /// <summary>
        /// Also notifies the decreasing count, so a binding that depends on this flag re-reads the
        /// count.
        /// </summary>
        private void AssignPerformDecreasingWeighingPerformanceTest(bool value)
        {
            this._performDecreasingWeighingPerformanceTest = value;
            this.RaisePropertyChanged(() => this.PerformDecreasingWeighingPerformanceTest);
            this.RaisePropertyChanged(() => this.NumberOfDecreasingWeighingPerformanceTestPoints);
        }

        public int NumberOfDecreasingWeighingPerformanceTestPoints
        {
            get
            {
                return this._numberOfDecreasingWeighingPerformanceTestPoints;
            }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignNumberOfDecreasingWeighingPerformanceTestPoints((int)val);

                }, value);
            }
        }

        private void AssignNumberOfDecreasingWeighingPerformanceTestPoints(int value)
        {
            this._numberOfDecreasingWeighingPerformanceTestPoints = value;
            this.RaisePropertyChanged(() => this.NumberOfDecreasingWeighingPerformanceTestPoints);
        }

        public bool UseSubstitutionMethodWeighingPerformance
        {
            get { return this._useSubstitutionMethodWeighingPerformance; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignWeighningPerformanceSubstitution((bool)val);

                }, value);
            }
        }

        /// <summary>
        /// Clearing the flag also clears the weighing-performance method selection.
        /// </summary>
        private void AssignWeighningPerformanceSubstitution(bool value)
        {
            this._useSubstitutionMethodWeighingPerformance = value;
            this.RaisePropertyChanged(() => this.UseSubstitutionMethodWeighingPerformance);
            this.RaisePropertyChanged(() => this.CanChangeSubstitutionMethodWeighingPerformance);
            if (!this.UseSubstitutionMethodWeighingPerformance)
            {
                this.AssignSubstitutionMethodWeighingPerformance(null);
            }
        }

        public bool CanChangeSubstitutionMethodWeighingPerformance
        {
            // Editable only while weighing-performance substitution is on and editing is enabled.
            get { return (this.UseSubstitutionMethodWeighingPerformance && this.IsEditingEnabled); }
        }

        public EnumListItem<SubstitutionMethodOptions> SubstitutionMethodWeighingPerformance
        {
            get
            {
                return this._substitutionMethodWeighingPerformance;
            }

            set
            {
                if (!this.VerifyAttributeChanged((val) =>
                {
                    this.AssignSubstitutionMethodWeighingPerformance((EnumListItem<SubstitutionMethodOptions>)val);

                }, value))
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        this.RaisePropertyChanged(() => this.SubstitutionMethodWeighingPerformance);
                    }), DispatcherPriority.SystemIdle, null);
                }
            }
        }

        /// <summary>
        /// Stores the selection, notifies, and runs validation on it through the base class.
        /// </summary>
        private void AssignSubstitutionMethodWeighingPerformance(EnumListItem<SubstitutionMethodOptions> value)
        {
            this._substitutionMethodWeighingPerformance = value;
            this.RaisePropertyChanged(() => this.SubstitutionMethodWeighingPerformance);
            this.ValidateProperty(() => this.SubstitutionMethodWeighingPerformance); 
        }

        public bool PerformRepeatability
        {
            get { return this._performRepeatability; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignPerformRepeatability((bool)val);

                }, value);
            }
        }

        /// <summary>
        /// Enabling presets 3 test points. Disabling keeps the last count.
        /// </summary>
        private void AssignPerformRepeatability(bool value)
        {
            this._performRepeatability = value;
            this.RaisePropertyChanged(() => this.PerformRepeatability);
            if (this._performRepeatability)
            {
                this.AssignNumberOfRepeatabilityPoints(3);
            }
        }

        public int NumberOfRepeatabilityTestPoints
        {
            get
            {
                return this._numberOfRepeatabilityTestPoints;
            }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignNumberOfRepeatabilityPoints((int)val);

                }, value);
            }
        }

        private void AssignNumberOfRepeatabilityPoints(int value)
        {
            this._numberOfRepeatabilityTestPoints = value;
            this.RaisePropertyChanged(() => this.NumberOfRepeatabilityTestPoints);
        }

        public bool PerformScaleConditionReport
        {
            get { return this._performScaleConditionReport; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignPerformScaleConditionReport((bool)val);

                }, value);
            }
        }

        /// <summary>
        /// Stores the flag without raising PropertyChanged. The same holds for the two report
        /// assigners below.
        /// </summary>
        private void AssignPerformScaleConditionReport(bool value)
        {
            this._performScaleConditionReport = value;
        }

        public bool PerformServiceRecommendations
        {
            get { return this._performServiceRecommendations; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignPerformServiceRecommendations((bool)val);

                }, value);
            }
        }

        private void AssignPerformServiceRecommendations(bool value)
        {
            this._performServiceRecommendations = value;
        }

        public bool PerformAdditionalTestProcedures
        {
            get { return this._performAdditionalTestProcedures; }

            set
            {
                this.VerifyAttributeChanged((val) =>
                {
                    this.AssignPerformAdditionalTestProcedures((bool)val);

                }, value);
            }
        }

        private void AssignPerformAdditionalTestProcedures(bool value)
        {
            this._performAdditionalTestProcedures = value;
        }

        public bool CanSelectScaleConditionReport
        {
            get
            {
                // Combines the inverted technician flag from InitializeViewModel with
                // IsEditingEnabled. The setter raises no notification.
                return this._canSelectScaleConditionReport && this.IsEditingEnabled;
            }

            set
            {
                this._canSelectScaleConditionReport = value;
            }
        }

        public bool CanSelectServiceRecommendations
        {
            get
            {
                return this._canSelectServiceRecommendations && this.IsEditingEnabled;
            }

            set
            {
                this._canSelectServiceRecommendations = value;
            }
        }

        public bool CanSelectAdditionalTestProcedures
        {
            get
            {
                return this._canSelectAdditionalTestProcedures && this.IsEditingEnabled;
            }

            set
            {
                this._canSelectAdditionalTestProcedures = value;
            }
        }

        public bool CanPerformWeighingPerformance
        {
            get
            {
                return this._canPerformWeighingPerformance && this.IsEditingEnabled;
            }

            set
            {
                this._canPerformWeighingPerformance = value;
            }
        }

        public bool CanSelectRepeatAbilityTest
        {
            get
            {
                return this._canSelectRepeatAbilityTest && this.IsEditingEnabled;
            }

            set
            {
                this._canSelectRepeatAbilityTest = value;
            }
        }
        #endregion 

        /// <summary>
        /// Before the screen is shown, this copies test details from the certificate into the
        /// screen. It uses Assign methods, so nothing prompts.
        /// </summary>
        public override bool ShouldDisplay()
        {
            //Repeatability
            if (this.CurrentCertificate.PerformRepeatability && this.CurrentCertificate.Repeatability.TestPoints > 0 && this.CurrentCertificate.Repeatability.TestPoints != this.NumberOfRepeatabilityTestPoints)
            {
                // Applied to both the screen and PreviousCopy. HaveChangesBeenMade then sees no
                // difference from the snapshot for this resynced value.
                this.AssignNumberOfRepeatabilityPoints(this.CurrentCertificate.Repeatability.TestPoints);
                var temp = this.PreviousCopy as TestSelectionViewModel;
                if (temp != null)
                {
                    temp.AssignNumberOfRepeatabilityPoints(this.CurrentCertificate.Repeatability.TestPoints);
                }
            }

            //Weighing Performance
            if (this.CurrentCertificate.PerformWeighingPerformance && this.CurrentCertificate.WeighingPerformance.IncreasingTestPoints > 0 && this.CurrentCertificate.WeighingPerformance.IncreasingTestPoints != this.NumberOfWeighingPerformanceTestPoints)
            {
                // The same resync for increasing weighing-performance points, used only when the
                // certificate holds a positive count.
                this.AssignNumberOfWeighingPerformanceTestPoints(this.CurrentCertificate.WeighingPerformance.IncreasingTestPoints);
                var temp = this.PreviousCopy as TestSelectionViewModel;
                if (temp != null)
                {
                    temp.AssignNumberOfWeighingPerformanceTestPoints(this.CurrentCertificate.WeighingPerformance.IncreasingTestPoints);
                }
            }

            // Decreasing points are resynced only when positive. Save stores 0 when decreasing is
            // off, so a 0 leaves the screen's count unchanged.
            if (this.CurrentCertificate.PerformWeighingPerformance && this.CurrentCertificate.WeighingPerformance.DecreasingTestPoints > 0 && this.CurrentCertificate.WeighingPerformance.DecreasingTestPoints != this.NumberOfDecreasingWeighingPerformanceTestPoints)
            {
                this.AssignNumberOfDecreasingWeighingPerformanceTestPoints(this.CurrentCertificate.WeighingPerformance.DecreasingTestPoints);
                var temp = this.PreviousCopy as TestSelectionViewModel;
                if (temp != null)
                {
                    temp.AssignNumberOfDecreasingWeighingPerformanceTestPoints(this.CurrentCertificate.WeighingPerformance.DecreasingTestPoints);
                }
            }

            // The substitution flag is resynced only when it differs. Turning it off also clears
            // the screen's selection through the Assign cascade.
            if (this.CurrentCertificate.PerformWeighingPerformance && this.CurrentCertificate.WeighingPerformance.UseSubstitutionMethod != this.UseSubstitutionMethodWeighingPerformance)
            {
                this.AssignWeighningPerformanceSubstitution(this.CurrentCertificate.WeighingPerformance.UseSubstitutionMethod);
                var temp = this.PreviousCopy as TestSelectionViewModel;
                if (temp != null)
                {
                    temp.AssignWeighningPerformanceSubstitution(this.CurrentCertificate.WeighingPerformance.UseSubstitutionMethod);
                }
            }

            // The selection is set from the certificate on every call while weighing performance
            // is on. It is not mirrored into PreviousCopy.
            if (this.CurrentCertificate.PerformWeighingPerformance)
            {
                if (!this.CurrentCertificate.WeighingPerformance.UseSubstitutionMethod)
                {
                    this.AssignSubstitutionMethodWeighingPerformance(null);
                }
                else
                {
                    // When substitution is on but the certificate holds no method, the current
                    // selection is left unchanged.
                    if (this.CurrentCertificate.WeighingPerformance.SubstitutionMethod.HasValue)
                    {
                        this.AssignSubstitutionMethodWeighingPerformance(this.SubstitutionOptions.FirstOrDefault(x => x.Value == this.CurrentCertificate.WeighingPerformance.SubstitutionMethod.Value));
                    }
                }
            }


            //Eccentricity
            if (this.CurrentCertificate.PerformEccentricity && this.CurrentCertificate.Eccentricity.UseSubstitutionMethod != this.UseSubstitutionMethodEccentricity)
            {
                // Mirrors the weighing-performance resync. The flag goes to both the screen and
                // PreviousCopy.
                this.AssignSubstitutionMethodEccentricity(this.CurrentCertificate.Eccentricity.UseSubstitutionMethod);
                var temp = this.PreviousCopy as TestSelectionViewModel;
                if (temp != null)
                {
                    temp.AssignSubstitutionMethodEccentricity(this.CurrentCertificate.Eccentricity.UseSubstitutionMethod);
                }
            }

            if (this.CurrentCertificate.PerformEccentricity)
            {
                if (!this.CurrentCertificate.Eccentricity.UseSubstitutionMethod)
                {
                    this.AssignSelectedSubstitutionMethodEccentricity(null);
                }
                else
                {
                    // When the certificate holds no eccentricity method, the current selection
                    // stays as it is.
                    if (this.CurrentCertificate.Eccentricity.SubstitutionMethod.HasValue)
                    {
                        this.AssignSelectedSubstitutionMethodEccentricity(this.SubstitutionOptions.FirstOrDefault(x => x.Value == this.CurrentCertificate.Eccentricity.SubstitutionMethod.Value));
                    }
                }
            }

            // The base class makes the final decision on whether the screen is shown. This class
            // only resyncs before deferring.
            return base.ShouldDisplay();
        }    
    }
}
