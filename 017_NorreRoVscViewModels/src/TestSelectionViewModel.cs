/*
 * Holds the test-selection screen for a vehicle-scale certificate: which tests run (eccentricity,
 * error of indication, repeatability, strain load) and their section or test-point counts.
 * InitializeViewModel fills the screen from the certificate's specification when it is in use, and
 * otherwise from fixed defaults and technician settings. Save writes the choices onto
 * CurrentCertificate, gives a new certificate an id, and stores a clone in PreviousCopy. Restore
 * reads the choices back, and HaveChangesBeenMade compares them with a copy. The "Perform…"
 * setters apply defaults to their dependent counts, so callers must set a flag before its counts
 * or the counts are overwritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.VSC;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.VSC.Models.Device;
using PRIRONOR.Certificates.VSC.Processes;
using FluentValidation;
using System.Windows;

namespace NorreRo.Vsc.ViewModels
{
  public class TestSelectionViewModel : VsBaseViewModel
  {
    #region Fields

    /// <summary>
    /// Cached on first read of UtilitiesWrapper; stays null until then.
    /// </summary>
    private IDsmUtilitiesWrapper _utilitiesWrapper;
    private bool _performEccentricity;
    private bool _singlePlatform;
    private bool _useSections;
    private bool _useMidSpans;
    private bool _useIndividualLoadCells;
    /// <summary>
    /// Section counts for up to three eccentricity platforms; a single platform uses only the
    /// first, and its setter zeroes the other two.
    /// </summary>
    private int _numberOfEccentricitySections1;
    private int _numberOfEccentricitySections2;
    private int _numberOfEccentricitySections3;

    private bool _performErrorOfIndication;
    private int _numberOfErrorOfIndicationTestPoints;
    private bool _performDecreasingErrorOfIndicationTest;
    private int _numberOfDecreasingErrorOfIndicationTestPoints;

    private bool _performRepeatability;
    private int _numberOfRepeatabilityTestPoints;

    private bool _performStrainLoad;
    private int _numberOfStrainLoadTestPoints;

    #endregion

    #region Constructors

    /// <summary>
    /// Choices offered for each section count, filled by the full constructor: 2–10 for a single
    /// platform, 1–4 for multi-platform sections 1 and 2, and 0–4 for section 3.
    /// </summary>
    public IList<int> SinglePlatformNumberOfSectionsOptions { get; set; }
    public IList<int> MultiPlatform1And2NumberOfSectionsOptions { get; set; }
    public IList<int> MultiPlatform3NumberOfSectionsOptions { get; set; }

    /// <summary>
    /// Sets none of the option lists, header or footer; only the certificate constructor does.
    /// </summary>
    public TestSelectionViewModel()
    {
    }

    public TestSelectionViewModel(IVsCertificate certificate,
      string screenName)
      : base(certificate, screenName)
    {
      Header = new VscCertificateHeaderViewModel(this, screenName);
      Footer = new FooterViewModel(this);
      SinglePlatformNumberOfSectionsOptions = GetListOfInts(2, 10);
      MultiPlatform1And2NumberOfSectionsOptions = GetListOfInts(1, 4);
      MultiPlatform3NumberOfSectionsOptions = GetListOfInts(0, 4);
    }

    #endregion

    #region Properties

    public IDsmUtilitiesWrapper UtilitiesWrapper
    {
      get
      {
        // Resolves the wrapper through ProxyAccess on first use and keeps it; if that returns
        // null, the next read tries again.
        return _utilitiesWrapper ?? (_utilitiesWrapper = ProxyAccess.Get<IDsmUtilitiesWrapper>());
      }
    }

    /// <summary>
    /// Builds the inclusive run min..max, so (2, 10) gives nine values 2,3,…,10; if min is greater
    /// than max the list is empty.
    /// </summary>
    private IList<int> GetListOfInts(int min,
      int max)
    {
      var numbers = new List<int>();
      for (var i = min; i <= max; i++)
      {
        numbers.Add(i);
      }
      return numbers;
    }

    public override void InitializeViewModel()
    {
      base.InitializeViewModel();

      var currentSpecification = CurrentCertificate.Specification;
      // Read before the branch because both paths use the technician settings: for the unused-spec
      // defaults and for the report flags at the end.
      var info = Proxy.Current.Get<ITechnicianInfo>();
      // With no specification in use, eccentricity and error of indication are always on, and
      // their setters supply default counts; the other three tests follow the technician settings.
      if (!currentSpecification.ShouldUse)
      {
        PerformEccentricity = true;
        PerformErrorOfIndication = true;
        PerformDecreasingErrorOfIndicationTest = info.VsPerformDecreasingErrorOfIndicationTest;
        PerformStrainLoad = info.VsPerformStrainLoadTest;
        PerformRepeatability = info.VsPerformRepeatabilityTest;
      }
      else
      {
        // Each flag is set before its counts because the flag setters overwrite the counts with
        // defaults. Counts are read with .Value only when the spec enables that test, so an
        // enabled test needs its count in the spec.
        PerformEccentricity = currentSpecification.PerformEccentricity;
        if (currentSpecification.PerformEccentricity)
        {
          // Setting SinglePlatform resets the three section counts, so it must stay ahead of the
          // copies below.
          SinglePlatform = currentSpecification.TypeOfEccentricityPlatform ==
                           PlatformType.Single;
          UseSections = currentSpecification.UseSectionPositions;
          UseMidSpans = currentSpecification.UseMidSpanPositions;
          UseIndividualLoadCells = currentSpecification.UseIndividualLoadCells;
          NumberOfEccentricitySections1 =
            currentSpecification.NumberOfEccentricitySections1.Value;
          NumberOfEccentricitySections2 =
            currentSpecification.NumberOfEccentricitySections2.Value;
          NumberOfEccentricitySections3 =
            currentSpecification.NumberOfEccentricitySections3.Value;
        }

        PerformErrorOfIndication =
          currentSpecification.PerformErrorOfIndication;
        if (currentSpecification.PerformErrorOfIndication)
        {
          NumberOfErrorOfIndicationTestPoints =
            currentSpecification.NumberOfErrorOfIndicationTestPoints.Value;
          PerformDecreasingErrorOfIndicationTest =
            currentSpecification.PerformDecreasingErrorOfIndicationTest;
          if (currentSpecification.PerformDecreasingErrorOfIndicationTest)
          {
            NumberOfDecreasingErrorOfIndicationTestPoints =
              currentSpecification.NumberOfDecreasingErrorOfIndicationTestPoints.Value;
          }
        }

        PerformRepeatability = currentSpecification.PerformRepeatability;
        if (currentSpecification.PerformRepeatability)
        {
          NumberOfRepeatabilityTestPoints =
            currentSpecification.NumberOfRepeatabilityTestPoints.Value;
        }

        PerformStrainLoad = currentSpecification.PerformStrainLoad;
        if (currentSpecification.PerformStrainLoad)
        {
          NumberOfStrainLoadTestPoints =
            currentSpecification.NumberOfStrainLoadTestPoints.Value;
        }
      }

      PerformScaleConditionReport = true;
      PerformServiceRecommendations = true;

      // The report checkboxes are selectable only when the technician setting for that report is
      // false; both reports start checked either way.
      CanSelectScaleConditionReport = info.VsPerformScaleConditionReport ==
                                      false;
      CanSelectServiceRecommendations = info.VsPerformServiceRecommendationReport ==
                                        false;
    }

    #endregion Properties

    protected override void Save()
    {
      base.Save();

      // The tests selected start on the as-found pass, the option the test screens read (a
      // calibration, with eccentricity or error of indication, or a verification alike).
      CurrentCertificate.CurrentOption = Options.AsFound;

      // update the certificate id if it is new
      var cert = CurrentCertificate;
      // A new certificate's id joins the DSM user name, the counter padded to at least three
      // digits, today's date as MMddyy and the certificate code, separated by dashes. A counter of
      // 7 gives "007" and 1234 stays "1234". The counter is incremented only after the id is
      // built, so the next certificate gets the next number.
      if (cert.CertificateId == null)
      {
        var dsmUserName = UtilitiesWrapper.GetDsmUserName ();
        var counter = CertificateCounterAccess.GetCounter();
        var inHouseText = string.Empty;
        CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2}-{3}{4}",
          dsmUserName, counter, DateTime.Now.ToString("MMddyy"), cert.Code, inHouseText);
        CertificateCounterAccess.IncrementCounter();
      }

      CurrentCertificate.PerformEccentricity = PerformEccentricity;
      // Eccentricity details are written only when the test is on; when it is off, the
      // certificate's eccentricity object keeps whatever it held before.
      if (PerformEccentricity)
      {
        CurrentCertificate.Eccentricity.PlatformType = SinglePlatform
          ? PlatformType.Single
          : PlatformType.Multi;
        CurrentCertificate.Eccentricity.UseMidSpanPositions = UseMidSpans;
        CurrentCertificate.Eccentricity.UseIndividualLoadCells = UseIndividualLoadCells;
        CurrentCertificate.Eccentricity.UseSectionPositions = UseSections;
        CurrentCertificate.Eccentricity.NumberOfSections1 =
          NumberOfEccentricitySections1;
        CurrentCertificate.Eccentricity.NumberOfSections2 =
          NumberOfEccentricitySections2;
        CurrentCertificate.Eccentricity.NumberOfSections3 =
          NumberOfEccentricitySections3;
      }

      CurrentCertificate.PerformErrorOfIndication = PerformErrorOfIndication;
      if (PerformErrorOfIndication)
      {
        CurrentCertificate.ErrorOfIndication.IncreasingTestPoints =
          NumberOfErrorOfIndicationTestPoints;
        CurrentCertificate.ErrorOfIndication.PerformDecreasing =
          PerformDecreasingErrorOfIndicationTest;
        // The decreasing count is stored as 0 when the decreasing pass is off, even if the screen
        // still holds a number.
        CurrentCertificate
          .ErrorOfIndication
          .DecreasingTestPoints = PerformDecreasingErrorOfIndicationTest
          ? NumberOfDecreasingErrorOfIndicationTestPoints
          : 0;
      }

      CurrentCertificate.PerformRepeatability = PerformRepeatability;
      if (PerformRepeatability)
      {
        CurrentCertificate.Repeatability.TestPoints =
          NumberOfRepeatabilityTestPoints;
      }

      CurrentCertificate.PerformStrainLoad = PerformStrainLoad;
      if (PerformStrainLoad)
      {
        CurrentCertificate.StrainLoad.TestPoints =
          NumberOfStrainLoadTestPoints;
      }

      CurrentCertificate.PerformScaleConditionReport =
        PerformScaleConditionReport;
      CurrentCertificate.PerformServiceRecommendations =
        PerformServiceRecommendations;

      // Keeps a clone of this view model as saved; a copy of this type is what HaveChangesBeenMade
      // compares field by field.
      PreviousCopy = PRIRONOR.Certificates.Common.Utils.Extensions.Clone(this);
    }

    public override void Restore(Options option)
    {
      base.Restore(option);

      // Restoring a flag runs its setter, which applies defaults; the stored counts copied after
      // it then replace those defaults.
      PerformEccentricity = CurrentCertificate.PerformEccentricity;
      if (CurrentCertificate.PerformEccentricity)
      {
        SinglePlatform = CurrentCertificate.Eccentricity.PlatformType == PlatformType.Single;
        UseSections = CurrentCertificate.Eccentricity.UseSectionPositions;
        UseMidSpans = CurrentCertificate.Eccentricity.UseMidSpanPositions;
        UseIndividualLoadCells = CurrentCertificate.Eccentricity.UseIndividualLoadCells;
        NumberOfEccentricitySections1 =
          CurrentCertificate.Eccentricity.NumberOfSections1;
        NumberOfEccentricitySections2 =
          CurrentCertificate.Eccentricity.NumberOfSections2;
        NumberOfEccentricitySections3 =
          CurrentCertificate.Eccentricity.NumberOfSections3;
      }

      PerformErrorOfIndication = CurrentCertificate.PerformErrorOfIndication;
      if (CurrentCertificate.PerformErrorOfIndication)
      {
        NumberOfErrorOfIndicationTestPoints =
          CurrentCertificate.ErrorOfIndication.IncreasingTestPoints;
        PerformDecreasingErrorOfIndicationTest =
          CurrentCertificate.ErrorOfIndication.PerformDecreasing;
        // Restored whenever error of indication is on, including when the decreasing pass is off;
        // Save would then have stored 0.
        NumberOfDecreasingErrorOfIndicationTestPoints =
          CurrentCertificate.ErrorOfIndication.DecreasingTestPoints;
      }

      PerformRepeatability = CurrentCertificate.PerformRepeatability;
      if (CurrentCertificate.PerformRepeatability)
      {
        NumberOfRepeatabilityTestPoints =
          CurrentCertificate.Repeatability.TestPoints;
      }

      PerformStrainLoad = CurrentCertificate.PerformStrainLoad;
      if (CurrentCertificate.PerformStrainLoad)
      {
        NumberOfStrainLoadTestPoints =
          CurrentCertificate.StrainLoad.TestPoints;
      }

      PerformScaleConditionReport = CurrentCertificate.PerformScaleConditionReport;
      PerformServiceRecommendations = CurrentCertificate.PerformServiceRecommendations;
    }

    public override bool HaveChangesBeenMade<T>(T copy)
    {
      // The base result is kept only if the copy is a TestSelectionViewModel; any other copy makes
      // the method return false.
      var hasChanges = base.HaveChangesBeenMade(copy);

      var testSelection = copy as TestSelectionViewModel;
      if (testSelection == null)
      {
        return false;
      }

      hasChanges |= PerformEccentricity != testSelection.PerformEccentricity;
      hasChanges |= SinglePlatform != testSelection.SinglePlatform;
      hasChanges |= UseMidSpans != testSelection.UseMidSpans;
      hasChanges |= UseSections != testSelection.UseSections;

      hasChanges |= UseIndividualLoadCells != testSelection.UseIndividualLoadCells;

      hasChanges |= NumberOfEccentricitySections1 != testSelection.NumberOfEccentricitySections1;
      hasChanges |= NumberOfEccentricitySections2 != testSelection.NumberOfEccentricitySections2;
      hasChanges |= NumberOfEccentricitySections3 != testSelection.NumberOfEccentricitySections3;

      hasChanges |= PerformErrorOfIndication != testSelection.PerformErrorOfIndication;
      hasChanges |= NumberOfErrorOfIndicationTestPoints != testSelection.NumberOfErrorOfIndicationTestPoints;
      hasChanges |= PerformDecreasingErrorOfIndicationTest != testSelection.PerformDecreasingErrorOfIndicationTest;
      hasChanges |= NumberOfDecreasingErrorOfIndicationTestPoints != testSelection.NumberOfDecreasingErrorOfIndicationTestPoints;

      hasChanges |= PerformRepeatability != testSelection.PerformRepeatability;
      // Repeatability points count as changed only if they differ from the copy and also from the
      // count already on the certificate. Example: copy 3, screen 5, certificate 5 gives no
      // change. If Repeatability is null, the count is ignored. This matches ShouldDisplay, which
      // pulls the certificate's count onto the screen.
      hasChanges |=
        NumberOfRepeatabilityTestPoints != testSelection.NumberOfRepeatabilityTestPoints && CurrentCertificate.Repeatability != null && NumberOfRepeatabilityTestPoints != CurrentCertificate.Repeatability.TestPoints;

      hasChanges |= PerformStrainLoad != testSelection.PerformStrainLoad;
      hasChanges |=
        NumberOfStrainLoadTestPoints != testSelection.NumberOfStrainLoadTestPoints;

      hasChanges |=
        PerformScaleConditionReport != testSelection.PerformScaleConditionReport;
      hasChanges |=
        PerformServiceRecommendations != testSelection.PerformServiceRecommendations;
      return hasChanges;
    }

    /// <summary>
    /// This screen has no child view models, so there are no errors or messages to pass up.
    /// </summary>
    public override void UpdateParentErrors()
    {
    }

    public override void UpdateParentMessages()
    {
    }

    public override IEnumerable<Message> GetChildMessages()
    {
      return Enumerable.Empty<Message>();
    }

    #region Public Properties

    public bool PerformEccentricity
    {
      get { return _performEccentricity; }
      set
      {
        // Turning eccentricity on resets platform and position choices to defaults: single
        // platform, sections and mid-spans on, individual load cells off. Through SinglePlatform,
        // sections become 5/0/0. Turning it off leaves all of them as they were.
        _performEccentricity = value;
        RaisePropertyChanged(() => PerformEccentricity);
        if (_performEccentricity)
        {
          SinglePlatform = true;
          UseIndividualLoadCells = false;
          UseMidSpans = true;
          UseSections = true;
        }
      }
    }

    public bool SinglePlatform
    {
      get { return _singlePlatform; }
      set
      {
        // Every assignment resets the section counts, even when the value does not change: a
        // single platform gets 5/0/0 and multi-platform gets 2/2/3. Each default lies inside its
        // option list. The notification is raised after the counts are set.
        _singlePlatform = value;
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
        RaisePropertyChanged(() => SinglePlatform);
      }
    }

    public bool UseSections
    {
      get { return _useSections; }
      set
      {
        // Each of the three position setters raises change for all three, so bindings that depend
        // on the combination refresh together.
        _useSections = value;
        RaisePropertyChanged(() => UseSections);
        RaisePropertyChanged(() => UseMidSpans);
        RaisePropertyChanged(() => UseIndividualLoadCells);
      }
    }

    public bool UseMidSpans
    {
      get { return _useMidSpans; }
      set
      {
        _useMidSpans = value;
        RaisePropertyChanged(() => UseSections);
        RaisePropertyChanged(() => UseMidSpans);
        RaisePropertyChanged(() => UseIndividualLoadCells);
      }
    }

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

    public int NumberOfEccentricitySections1
    {
      get { return _numberOfEccentricitySections1; }
      set
      {
        _numberOfEccentricitySections1 = value;
        RaisePropertyChanged(() => NumberOfEccentricitySections1);
      }
    }

    public int NumberOfEccentricitySections2
    {
      get { return _numberOfEccentricitySections2; }
      set
      {
        _numberOfEccentricitySections2 = value;
        RaisePropertyChanged(() => NumberOfEccentricitySections2);
      }
    }

    public int NumberOfEccentricitySections3
    {
      get { return _numberOfEccentricitySections3; }
      set
      {
        _numberOfEccentricitySections3 = value;
        RaisePropertyChanged(() => NumberOfEccentricitySections3);
      }
    }

    public bool PerformErrorOfIndication
    {
      get { return _performErrorOfIndication; }
      set
      {
        // Turning error of indication on resets to 4 increasing points, with the decreasing pass
        // on at 3 points; turning it off leaves the counts.
        _performErrorOfIndication = value;
        RaisePropertyChanged(() => PerformErrorOfIndication);
        if (_performErrorOfIndication)
        {
          NumberOfErrorOfIndicationTestPoints = 4;
          PerformDecreasingErrorOfIndicationTest = true;
          NumberOfDecreasingErrorOfIndicationTestPoints = 3;
        }
      }
    }

    public int NumberOfErrorOfIndicationTestPoints
    {
      get { return _numberOfErrorOfIndicationTestPoints; }
      set
      {
        _numberOfErrorOfIndicationTestPoints = value;
        RaisePropertyChanged(() => NumberOfErrorOfIndicationTestPoints);
      }
    }

    public bool PerformDecreasingErrorOfIndicationTest
    {
      get { return _performDecreasingErrorOfIndicationTest; }
      set
      {
        _performDecreasingErrorOfIndicationTest = value;
        RaisePropertyChanged(() => PerformDecreasingErrorOfIndicationTest);
        // Also notifies the decreasing count so its binding refreshes when the pass is toggled.
        RaisePropertyChanged(() =>
          NumberOfDecreasingErrorOfIndicationTestPoints);
      }
    }

    public int NumberOfDecreasingErrorOfIndicationTestPoints
    {
      get { return _numberOfDecreasingErrorOfIndicationTestPoints; }
      set
      {
        _numberOfDecreasingErrorOfIndicationTestPoints = value;
        RaisePropertyChanged(() =>
          NumberOfDecreasingErrorOfIndicationTestPoints);
      }
    }

    public bool PerformRepeatability
    {
      get { return _performRepeatability; }
      set
      {
        _performRepeatability = value;
        RaisePropertyChanged(() => PerformRepeatability);
        // Turning repeatability on resets its point count to 3.
        if (_performRepeatability)
        {
          NumberOfRepeatabilityTestPoints = 3;
        }
      }
    }

    public int NumberOfRepeatabilityTestPoints
    {
      get { return _numberOfRepeatabilityTestPoints; }
      set
      {
        _numberOfRepeatabilityTestPoints = value;
        RaisePropertyChanged(() => NumberOfRepeatabilityTestPoints);
      }
    }

    public bool PerformStrainLoad
    {
      get { return _performStrainLoad; }
      set
      {
        _performStrainLoad = value;
        RaisePropertyChanged(() => PerformStrainLoad);
        // Turning strain load on resets its point count to 3.
        if (_performStrainLoad)
        {
          NumberOfStrainLoadTestPoints = 3;
        }
      }
    }

    public int NumberOfStrainLoadTestPoints
    {
      get { return _numberOfStrainLoadTestPoints; }
      set
      {
        _numberOfStrainLoadTestPoints = value;
        RaisePropertyChanged(() => NumberOfStrainLoadTestPoints);
      }
    }

    public bool IsUnitedStatesCertificate
    {
      get
      {
        // Worked out on each read from the certificate type, with no change notification.
        return CurrentCertificate.VehicleScaleCertificateType ==
               VehicleScaleCertificateTypes.UnitedStates;
      }
    }

    /// <summary>
    /// These four auto-properties raise no change notification; they are set in InitializeViewModel
    /// and Restore and read in Save.
    /// </summary>
    public bool PerformScaleConditionReport { get; set; }

    public bool PerformServiceRecommendations { get; set; }

    public bool CanSelectScaleConditionReport { get; set; }

    public bool CanSelectServiceRecommendations { get; set; }

    #endregion Public Properties

    public override bool ShouldDisplay()
    {
      // Starts true, so the result is whatever the base ShouldDisplay returns.
      var rc = true;

      // Before the screen shows, a positive repeatability count stored on the certificate replaces
      // the screen's count when they differ; a stored 0 leaves the screen's value. This reads
      // Repeatability without a null check, so it relies on the certificate's repeatability object
      // being present whenever the test is on.
      if (CurrentCertificate.PerformRepeatability && CurrentCertificate.Repeatability.TestPoints > 0 && CurrentCertificate.Repeatability.TestPoints != NumberOfRepeatabilityTestPoints)
      {
        NumberOfRepeatabilityTestPoints = CurrentCertificate.Repeatability.TestPoints;
      }

      rc &= base.ShouldDisplay();
      return rc;
    }
  }
}
