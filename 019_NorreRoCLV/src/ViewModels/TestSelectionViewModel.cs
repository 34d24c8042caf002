using NorreRo.CLV;
using NorreRo.CLV.Models;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.ViewModels;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// This class is the primary view model interaction point for the test selection view.
    /// </summary>
    public class TestSelectionViewModel : CLVBaseViewModel
    {
        private IDsmUtilitiesWrapper _utilitiesWrapper;
        private int _numberOfEccentricitySections1;
        private int _numberOfEccentricitySections2;
        private int _numberOfEccentricitySections3;
        private bool _performEccentricity;
        private bool _singlePlatform;
        private bool _useIndividualLoadCells;
        private bool _useMidSpans;
        private bool _useSections;
        private int _numberOfDecreasingErrorOfIndicationTestPoints;
        private int _numberOfErrorOfIndicationTestPoints;
        private bool _performDecreasingErrorOfIndicationTest;
        private bool _performErrorOfIndication;
        private int _numberOfRepeatabilityTestPoints;
        private bool _performRepeatability;
        private int _numberOfStrainLoadTestPoints;
        private bool _performStrainLoad;

        /// <summary>
        /// A constructor for the TestSelectionViewModel class.
        /// </summary>
        public TestSelectionViewModel()
        {
        }

        /// <summary>
        /// A constructor for the TestSelectionViewModel class.
        /// </summary>
        /// <param name="certificate">A certificate implementing the ICLVCertificate interface.</param>
        /// <param name="screenName">The name of the screen.</param>
        public TestSelectionViewModel(ICLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            //set the header on the base view model
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);

            // Both bounds are inclusive: 2 to 10 gives nine choices, 1 to 4 gives four, and 0 to 4
            // gives five, so only the third platform can have no sections.
            SinglePlatformNumberOfSectionsOptions = GetListOfInts(2, 10);
            MultiPlatform1And2NumberOfSectionsOptions = GetListOfInts(1, 4);
            MultiPlatform3NumberOfSectionsOptions = GetListOfInts(0, 4);

        }

        /// <summary>
        /// Gets or sets the selectable numbers of sections for a single platform.
        /// </summary>
        public IList<int> SinglePlatformNumberOfSectionsOptions { get; set; }

        /// <summary>
        /// Gets or sets the selectable numbers of sections for the first and second platforms.
        /// </summary>
        public IList<int> MultiPlatform1And2NumberOfSectionsOptions { get; set; }

        /// <summary>
        /// Gets or sets the selectable numbers of sections for the third platform.
        /// </summary>
        public IList<int> MultiPlatform3NumberOfSectionsOptions { get; set; }

        /// <summary>
        /// Gets the utilities to access dsm related information.
        /// </summary>
        public IDsmUtilitiesWrapper UtilitiesWrapper
        {
            // Resolved on first access and cached for later calls.
            get { return _utilitiesWrapper ?? (_utilitiesWrapper = ProxyAccess.Get<IDsmUtilitiesWrapper>()); }
        }

        private IList<int> GetListOfInts(int min, int max)
        {
            var list = new List<int>();

            // Inclusive of max. When min is greater than max, the list is empty.
            for (var i = min; i <= max; i++)
            {
                list.Add(i);
            }

            return list;
        }


        /// <summary>
        /// Indicates if the policy thinks a particular screen should be visited.
        /// </summary>
        /// <returns>True or false indicating that a screen should be shown or not.</returns>
        public override bool ShouldDisplay()
        {
            // This runs on every display check, even when the screen ends up hidden. It copies a
            // positive saved repeatability count into the view, so the count follows the
            // certificate; zero or negative counts leave the view's value as it is.
            if (CurrentCertificate.PerformRepeatability)
            {
                if (CurrentCertificate.Repeatability.TestPoints > 0 && CurrentCertificate.Repeatability.TestPoints != NumberOfRepeatabilityTestPoints)
                {
                    NumberOfRepeatabilityTestPoints = CurrentCertificate.Repeatability.TestPoints;
                }
            }

            // The screen is shown only for vehicle devices on a certificate that has not failed
            // and is not set to skip test selection.
            var shouldDisplay = base.ShouldDisplay()
                && CurrentCertificate.Device.IsVehicleDevice
                && !CurrentCertificate.IsCertificateFailed
                && !CurrentCertificate.SkipTestSelection;
            
            return shouldDisplay;
        }

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            var specification = CurrentCertificate.Specification;
            var inspection = CurrentCertificate.InspectionData;

            if (specification.ShouldUse && specification.DeviceType.HasValue && specification.DeviceType.Value == DeviceType.VehicleScales_9)
            {
                // Setting this flag to true resets the eccentricity sub-options and section counts
                // through its setter. The specification values below must therefore come after it,
                // or the defaults would replace them.
                PerformEccentricity = specification.PerformEccentricity;

                if (specification.PerformEccentricity)
                {
                    // SinglePlatform must be set before the section counts, because its setter
                    // writes default counts (5/0/0 or 2/2/3).
                    SinglePlatform = specification.TypeOfEccentricityPlatform == PlatformType.SinglePlatform;
                    UseSections = specification.UseSectionPositions;
                    UseMidSpans = specification.UseMidSpanPositions;
                    UseIndividualLoadCells = specification.UseIndividualLoadCells;
                    // These nullable counts must hold values whenever the specification asks for
                    // eccentricity, since Value throws InvalidOperationException on null.
                    NumberOfEccentricitySections1 = specification.NumberOfEccentricitySections1.Value;
                    NumberOfEccentricitySections2 = specification.NumberOfEccentricitySections2.Value;
                    NumberOfEccentricitySections3 = specification.NumberOfEccentricitySections3.Value;
                }

                // Setting this to true writes the defaults of 4 increasing points, decreasing on,
                // and 3 decreasing points. The specification values are applied after it so they
                // win.
                PerformErrorOfIndication = specification.PerformErrorOfIndication;
                if (specification.PerformErrorOfIndication)
                {
                    // All three counts must be non-null when the specification asks for error of
                    // indication, since Value throws on null. The decreasing count is read even
                    // when decreasing is off.
                    NumberOfErrorOfIndicationTestPoints = specification.NumberOfErrorOfIndicationTestPoints.Value;
                    PerformDecreasingErrorOfIndicationTest = specification.PerformDecreasingErrorOfIndicationTest;
                    NumberOfDecreasingErrorOfIndicationTestPoints = specification.NumberOfDecreasingErrorOfIndicationTestPoints.Value;
                }

                // A true flag resets the count to 3 before the specification count replaces it.
                // The same holds for strain load below.
                PerformRepeatability = specification.PerformRepeatability;
                if (specification.PerformRepeatability)
                {
                    NumberOfRepeatabilityTestPoints = specification.NumberOfRepeatabilityTestPoints.Value;
                }

                PerformStrainLoad = specification.PerformStrainLoad;
                if (specification.PerformStrainLoad)
                {
                    NumberOfStrainLoadTestPoints = specification.NumberOfStrainLoadTestPoints.Value;
                }
                
            }
            else
            {
                // With no usable vehicle-scale specification, every test is enabled. The setters
                // then supply the defaults: single platform with 5 sections, 4 increasing and 3
                // decreasing points, 3 repeatability points and 3 strain load points.
                PerformEccentricity = true;
                PerformErrorOfIndication = true;
                PerformDecreasingErrorOfIndicationTest = true;
                PerformStrainLoad = true;
                PerformRepeatability = true;
            }


            // Inspection data is applied after the specification, so where both give a value, the
            // inspection value wins.
            if (CurrentCertificate.InspectionData.UseInspectionData)
            {
                // Copied even when zero, unlike the list-based counts below, which change nothing
                // when their list is empty.
                NumberOfRepeatabilityTestPoints = inspection.NumberOfRepeatabilityTestPoints;
                if (CurrentCertificate.InspectionData.ErrorOfIndicationPoints.Count > 0)
                {
                    // The points are split by direction. For example, 5 points with 2 marked
                    // decreasing give 3 increasing, decreasing on, and 2 decreasing.
                    NumberOfErrorOfIndicationTestPoints =
                        CurrentCertificate.InspectionData.ErrorOfIndicationPoints.Count(x => !x.IsDecreasing);
                    PerformDecreasingErrorOfIndicationTest =
                        CurrentCertificate.InspectionData.ErrorOfIndicationPoints.Count(x => x.IsDecreasing) > 0;
                    NumberOfDecreasingErrorOfIndicationTestPoints =
                        CurrentCertificate.InspectionData.ErrorOfIndicationPoints.Count(x => x.IsDecreasing);
                }

                if (CurrentCertificate.InspectionData.StrainLoadTestPoints.Count > 0)
                {
                    NumberOfStrainLoadTestPoints = CurrentCertificate.InspectionData.StrainLoadTestPoints.Count;
                }

                if (CurrentCertificate.InspectionData.EccentricitryVSC)
                {
                    // SinglePlatform again comes first, so the inspection section counts replace
                    // the defaults its setter writes.
                    SinglePlatform = CurrentCertificate.InspectionData.EccentricitySinglePlatform;
                    UseSections = CurrentCertificate.InspectionData.EccentricityUseSections;
                    UseMidSpans = CurrentCertificate.InspectionData.EccentricityUseMidSpans;
                    UseIndividualLoadCells = CurrentCertificate.InspectionData.EccentricityUseIndividualLoadCells;
                    NumberOfEccentricitySections1 = CurrentCertificate.InspectionData.EccentricityNumberOfEccentricitySections1;
                    NumberOfEccentricitySections2 = CurrentCertificate.InspectionData.EccentricityNumberOfEccentricitySections2;
                    NumberOfEccentricitySections3 = CurrentCertificate.InspectionData.EccentricityNumberOfEccentricitySections3;
                }
            }


            // These are reset on every initialization, whatever the specification or inspection
            // data says.
            PerformScaleConditionReport = true;
            PerformServiceRecommendations = false;
            CanSelectScaleConditionReport = true;
            CanSelectServiceRecommendations = true;
        }
        
        /// <summary>
        /// Stores off the values from the view in its current state to the values in the certificate object.
        /// </summary>
        protected override void Save()
        {
            base.Save();

            // The tests selected start on the as-found pass, the option the test screens read
            // (an inspection, with eccentricity or error of indication, or a basic service alike).
            CurrentCertificate.CurrentOption = Options.AsFound;

            // An identifier is generated only once. After that, CertificateId is non-null and
            // later saves keep it.
            if (CurrentCertificate.CertificateId == null)
            {
                var dsmName = UtilitiesWrapper.GetDsmUserName();
                var counter = CertificateCounterAccess.GetCounter();
                var number = string.Empty;

                // The counter is padded to at least three digits and the date uses the local clock
                // in month, day and two-digit year form. For example, user "X", counter 7 and code
                // "C" give "X-007-<MMddyy>-C"; a counter of 1234 stays "1234".
                CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2}-{3}{4}", dsmName, counter, DateTime.Now.ToString("MMddyy"), CurrentCertificate.Code, number);
                // The counter is incremented only after the identifier has been built from the
                // value read above. If building the identifier throws, the counter stays
                // unchanged.
                CertificateCounterAccess.IncrementCounter();
            }

            CurrentCertificate.PerformEccentricity = PerformEccentricity;
            if (PerformEccentricity)
            {
                // Any layout that is not single is stored as DoublePlatform. Restore maps only
                // SinglePlatform back to true.
                CurrentCertificate.Eccentricity.PlatformType = SinglePlatform ? PlatformType.SinglePlatform : PlatformType.DoublePlatform;
                CurrentCertificate.Eccentricity.UseMidSpanPositions = UseMidSpans;
                CurrentCertificate.Eccentricity.UseIndividualLoadCells = UseIndividualLoadCells;
                CurrentCertificate.Eccentricity.UseSectionPositions = UseSections;
                CurrentCertificate.Eccentricity.NumberOfSections1 = NumberOfEccentricitySections1;
                CurrentCertificate.Eccentricity.NumberOfSections2 = NumberOfEccentricitySections2;
                CurrentCertificate.Eccentricity.NumberOfSections3 = NumberOfEccentricitySections3;
            }

            CurrentCertificate.PerformErrorOfIndication = PerformErrorOfIndication;
            if (PerformErrorOfIndication)
            {
                CurrentCertificate.ErrorOfIndication.IncreasingTestPoints = NumberOfErrorOfIndicationTestPoints;
                CurrentCertificate.ErrorOfIndication.PerformDecreasing = PerformDecreasingErrorOfIndicationTest;
                // When decreasing is off, zero is stored. Restoring then brings back zero, not the
                // count that was shown.
                CurrentCertificate.ErrorOfIndication.DecreasingTestPoints = PerformDecreasingErrorOfIndicationTest ? NumberOfDecreasingErrorOfIndicationTestPoints : 0;
            }

            CurrentCertificate.PerformRepeatability = PerformRepeatability;
            if (PerformRepeatability)
            {
                CurrentCertificate.Repeatability.TestPoints = NumberOfRepeatabilityTestPoints;
            }

            CurrentCertificate.PerformStrainLoad = PerformStrainLoad;
            if (PerformStrainLoad)
            {
                CurrentCertificate.StrainLoad.TestPoints = NumberOfStrainLoadTestPoints;
            }

            CurrentCertificate.PerformScaleConditionReport = PerformScaleConditionReport;
            CurrentCertificate.PerformServiceRecommendations = PerformServiceRecommendations;

            // This snapshot is taken after every value has been written to the certificate, so it
            // reflects the saved state.
            PreviousCopy = this.Clone();
        }

        /// <summary>
        /// Restores the view to the last saved state.
        /// </summary>
        /// <param name="option">The option currently being restored.</param>
        public override void Restore(Options option)
        {
            base.Restore(option);

            // The setter writes eccentricity defaults when this is true, and the saved values
            // below then replace them. When it is false, the view keeps its current sub-options.
            PerformEccentricity = CurrentCertificate.PerformEccentricity;
            if (CurrentCertificate.PerformEccentricity)
            {
                // Set before the section counts, because this setter overwrites them with
                // defaults.
                SinglePlatform = CurrentCertificate.Eccentricity.PlatformType == PlatformType.SinglePlatform;
                UseSections = CurrentCertificate.Eccentricity.UseSectionPositions;
                UseMidSpans = CurrentCertificate.Eccentricity.UseMidSpanPositions;
                UseIndividualLoadCells = CurrentCertificate.Eccentricity.UseIndividualLoadCells;
                NumberOfEccentricitySections1 = CurrentCertificate.Eccentricity.NumberOfSections1;
                NumberOfEccentricitySections2 = CurrentCertificate.Eccentricity.NumberOfSections2;
                NumberOfEccentricitySections3 = CurrentCertificate.Eccentricity.NumberOfSections3;
            }

            // A true value writes the 4/true/3 defaults first, and the saved values below then
            // replace them.
            PerformErrorOfIndication = CurrentCertificate.PerformErrorOfIndication;
            if (CurrentCertificate.PerformErrorOfIndication)
            {
                NumberOfErrorOfIndicationTestPoints = CurrentCertificate.ErrorOfIndication.IncreasingTestPoints;
                PerformDecreasingErrorOfIndicationTest = CurrentCertificate.ErrorOfIndication.PerformDecreasing;
                NumberOfDecreasingErrorOfIndicationTestPoints = CurrentCertificate.ErrorOfIndication.DecreasingTestPoints;
            }

            PerformRepeatability = CurrentCertificate.PerformRepeatability;
            if (CurrentCertificate.PerformRepeatability)
            {
                NumberOfRepeatabilityTestPoints = CurrentCertificate.Repeatability.TestPoints;
            }

            PerformStrainLoad = CurrentCertificate.PerformStrainLoad;
            if (CurrentCertificate.PerformStrainLoad)
            {
                NumberOfStrainLoadTestPoints = CurrentCertificate.StrainLoad.TestPoints;
            }

            PerformScaleConditionReport = CurrentCertificate.PerformScaleConditionReport;
            PerformServiceRecommendations = CurrentCertificate.PerformServiceRecommendations;
        }

        /// <summary>
        /// Provides a way to see if any changes have been made in the view by passing in a copy to test with.
        /// </summary>
        /// <param name="copy">A copy of this view model.</param>
        /// <typeparam name="T">A view model copy.</typeparam>
        /// <returns>True or false indicating if something has changed from one state to another.</returns>
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            var hasChange = base.HaveChangesBeenMade(copy);

            var c = copy as TestSelectionViewModel;
            if (c == null)
            {
                // Any copy of another type is reported as unchanged, and the base result is
                // dropped.
                return false;
            }

            hasChange = hasChange || !PerformEccentricity.Equals(c.PerformEccentricity);
            hasChange = hasChange || !SinglePlatform.Equals(c.SinglePlatform);
            hasChange = hasChange || !UseMidSpans.Equals(c.UseMidSpans);
            hasChange = hasChange || !UseSections.Equals(c.UseSections);
            hasChange = hasChange || !UseIndividualLoadCells.Equals(c.UseIndividualLoadCells);
            hasChange = hasChange || !NumberOfEccentricitySections1.Equals(c.NumberOfEccentricitySections1);
            hasChange = hasChange || !NumberOfEccentricitySections2.Equals(c.NumberOfEccentricitySections2);
            hasChange = hasChange || !NumberOfEccentricitySections3.Equals(c.NumberOfEccentricitySections3);
            hasChange = hasChange || !PerformErrorOfIndication.Equals(c.PerformErrorOfIndication);
            hasChange = hasChange || !NumberOfErrorOfIndicationTestPoints.Equals(c.NumberOfErrorOfIndicationTestPoints);
            hasChange = hasChange || !PerformDecreasingErrorOfIndicationTest.Equals(c.PerformDecreasingErrorOfIndicationTest);
            hasChange = hasChange || !NumberOfDecreasingErrorOfIndicationTestPoints.Equals(c.NumberOfDecreasingErrorOfIndicationTestPoints);
            hasChange = hasChange || !PerformRepeatability.Equals(c.PerformRepeatability);
            // A count difference counts as a change only when it also differs from the
            // certificate's saved count. A value pulled in by ShouldDisplay therefore does not
            // mark the screen dirty. When Repeatability is null, count differences are ignored
            // altogether.
            hasChange = hasChange || (!NumberOfRepeatabilityTestPoints.Equals(c.NumberOfRepeatabilityTestPoints)
                                    && CurrentCertificate.Repeatability != null && !NumberOfRepeatabilityTestPoints.Equals(CurrentCertificate.Repeatability.TestPoints));
            hasChange = hasChange || !PerformStrainLoad.Equals(c.PerformStrainLoad);
            hasChange = hasChange || !NumberOfStrainLoadTestPoints.Equals(c.NumberOfStrainLoadTestPoints);
            hasChange = hasChange || !PerformScaleConditionReport.Equals(c.PerformScaleConditionReport);
            hasChange = hasChange || !PerformServiceRecommendations.Equals(c.PerformServiceRecommendations);
            return hasChange;
        }

        /// <summary>
        /// Updates the errors from the views parent.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }
        
        /// <summary>
        /// Updates the messages from the views parent.
        /// </summary>
        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// Gets any error instances that this view has.
        /// </summary>
        /// <returns>List of error objects.</returns>
        public override IEnumerable<Message> GetChildMessages()
        {
            // This screen reports no child messages.
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Gets or sets a boolean value indicating if the eccentricity test should be used or not.
        /// </summary>
        public bool PerformEccentricity
        {
            get { return _performEccentricity; }
            set 
            { 
                _performEccentricity = value;
                RaisePropertyChanged(() => PerformEccentricity);

                // Turning eccentricity on always resets the layout to a single platform with
                // sections and mid spans and without individual load cells. Turning it off leaves
                // the previous choices in place.
                if (_performEccentricity)
                {
                    SinglePlatform = true;
                    UseIndividualLoadCells = false;
                    UseMidSpans = true;
                    UseSections = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating if it is a single platform scale or not.
        /// </summary>
        public bool SinglePlatform
        {
            get { return _singlePlatform; }
            set 
            { 
                _singlePlatform = value;

                // The defaults fall inside the option lists: 5 is within 2 to 10, 2 is within 1 to
                // 4, and 3 is within 0 to 4.
                if (_singlePlatform)
                {
                    NumberOfEccentricitySections1 = 5;
                    NumberOfEccentricitySections2 = 0;
                    NumberOfEccentricitySections3 = 0;
                }
                else
                {
                    NumberOfEccentricitySections1 = 2;
                    NumberOfEccentricitySections2 = 2;
                    NumberOfEccentricitySections3 = 3;
                }

                // Raised after the counts change, so bindings see the new platform type and its
                // counts together.
                RaisePropertyChanged(() => SinglePlatform);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating if the Sections option is selected or not.
        /// </summary>
        public bool UseSections
        { 
            get { return _useSections; }
            set 
            { 
                _useSections = value;
                // All three position options are raised together, so bindings that depend on any
                // of them re-read all three. The other two setters do the same.
                RaisePropertyChanged(() => UseSections);
                RaisePropertyChanged(() => UseMidSpans);
                RaisePropertyChanged(()=> UseIndividualLoadCells);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating if the Mid Spans option is selected or not.
        /// </summary>
        public bool UseMidSpans
        {
            get { return _useMidSpans; }
            set { 
                _useMidSpans = value;
                RaisePropertyChanged(() => UseSections);
                RaisePropertyChanged(() => UseMidSpans);
                RaisePropertyChanged(() => UseIndividualLoadCells);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating if the Individual Load Cells option is selected or not.
        /// </summary>
        public bool UseIndividualLoadCells
        { 
            get { return _useIndividualLoadCells; }
            set
            {
                _useIndividualLoadCells = value;
                RaisePropertyChanged(() => UseSections);
                RaisePropertyChanged(() => UseMidSpans);
                RaisePropertyChanged(() => UseIndividualLoadCells);
            }
        }

        /// <summary>
        /// Gets or sets the number of sections on the first platform.
        /// </summary>
        public int NumberOfEccentricitySections1
        {
            get { return _numberOfEccentricitySections1; }
            set 
            { 
                _numberOfEccentricitySections1 = value;
                RaisePropertyChanged(() => NumberOfEccentricitySections1);
            }
        }

        /// <summary>
        /// Gets or sets the number of sections on the second platform.
        /// </summary>
        public int NumberOfEccentricitySections2
        {
            get { return _numberOfEccentricitySections2; }
            set 
            { 
                _numberOfEccentricitySections2 = value;
                RaisePropertyChanged(() => NumberOfEccentricitySections2);
            }
        }

        /// <summary>
        /// Gets or sets the number of sections on the third platform.
        /// </summary>
        public int NumberOfEccentricitySections3
        {
            get { return _numberOfEccentricitySections3; }
            set 
            { 
                _numberOfEccentricitySections3 = value;
                RaisePropertyChanged(() => NumberOfEccentricitySections3);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating if error of indication is to be used or not.
        /// </summary>
        public bool PerformErrorOfIndication
        {
            get { return _performErrorOfIndication; }
            set
            {
                _performErrorOfIndication = value;
                RaisePropertyChanged(() => PerformErrorOfIndication);

                // Turning this on always replaces any earlier counts with 4 increasing points and
                // 3 decreasing points. Turning it off leaves them unchanged.
                if (_performErrorOfIndication)
                {
                    NumberOfErrorOfIndicationTestPoints = 4;
                    PerformDecreasingErrorOfIndicationTest = true;
                    NumberOfDecreasingErrorOfIndicationTestPoints = 3;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of error of indication test points that should be performed.
        /// </summary>
        public int NumberOfErrorOfIndicationTestPoints
        {
            get { return _numberOfErrorOfIndicationTestPoints; }
            set 
            { 
                _numberOfErrorOfIndicationTestPoints = value;    
                RaisePropertyChanged(() => NumberOfErrorOfIndicationTestPoints);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating if decreasing error of indication is to be used or not.
        /// </summary>
        public bool PerformDecreasingErrorOfIndicationTest
        {
            get { return _performDecreasingErrorOfIndicationTest; }
            set 
            { 
                _performDecreasingErrorOfIndicationTest = value;
                RaisePropertyChanged(() => PerformDecreasingErrorOfIndicationTest);
                // The count is raised too, so bindings that depend on the decreasing flag refresh
                // the count.
                RaisePropertyChanged(() => NumberOfDecreasingErrorOfIndicationTestPoints);
            }
        }

        /// <summary>
        /// Gets or sets the number of decreasing error of indication test points that should be performed.
        /// </summary>
        public int NumberOfDecreasingErrorOfIndicationTestPoints
        {
            get { return _numberOfDecreasingErrorOfIndicationTestPoints; }
            set 
            { 
                _numberOfDecreasingErrorOfIndicationTestPoints = value;
                RaisePropertyChanged(() => NumberOfDecreasingErrorOfIndicationTestPoints);
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating if repeatability will be performed or not.
        /// </summary>
        public bool PerformRepeatability
        {
            get { return _performRepeatability; }
            set 
            { 
                _performRepeatability = value;
                RaisePropertyChanged(() => PerformRepeatability);

                if (_performRepeatability)
                {
                    // Turning this on always replaces any earlier count with 3, so a count must be
                    // set after the flag to survive.
                    NumberOfRepeatabilityTestPoints = 3;
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of test points to perform for repeatability testing.
        /// </summary>
        public int NumberOfRepeatabilityTestPoints
        {
            get { return _numberOfRepeatabilityTestPoints; }
            set 
            { 
                _numberOfRepeatabilityTestPoints = value;
                RaisePropertyChanged(() => NumberOfRepeatabilityTestPoints);
            }
        }
        
        /// <summary>
        /// Gets or sets a boolean value indicating if we are to perform strain load testing or not.
        /// </summary>
        public bool PerformStrainLoad
        {
            get { return _performStrainLoad; }
            set 
            { 
                _performStrainLoad = value;
                RaisePropertyChanged(() => PerformStrainLoad);

                if (_performStrainLoad)
                {
                    // Turning this on always replaces any earlier count with 3, so a count must be
                    // set after the flag to survive.
                    NumberOfStrainLoadTestPoints = 3;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the number of strain load test points.
        /// </summary>
        public int NumberOfStrainLoadTestPoints
        {
            get { return _numberOfStrainLoadTestPoints; }
            set 
            { 
                _numberOfStrainLoadTestPoints = value;
                RaisePropertyChanged(() => NumberOfStrainLoadTestPoints);
            }
        }

        /// <summary>
        /// This method is called when the user has chosen 'No' to the question of whether to continue testing the device.
        /// </summary>
        public override void FailScreen()
        {
            //bypass both the Scale Conditions Report and Service Recommendations screen
            CurrentCertificate.PerformScaleConditionReport = CurrentCertificate.PerformServiceRecommendations = false;
            // Only the certificate's flags are cleared here. The view's
            // PerformScaleConditionReport and PerformServiceRecommendations keep their values.
            SkipAsFoundAsLeftTests();
        }

        /// <summary>
        /// Gets or sets a boolean value indicating if scale condition report is to be used.
        /// </summary>
        public bool PerformScaleConditionReport { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating if service recommendations is to be used.
        /// </summary>
        public bool PerformServiceRecommendations { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether or not we can select scale condition report.
        /// </summary>
        public bool CanSelectScaleConditionReport { get; set; }
        
        /// <summary>
        /// Gets or sets a boolean value indicating whether or not we can select service recommendations.
        /// </summary>
        public bool CanSelectServiceRecommendations { get; set; }
    }
}
