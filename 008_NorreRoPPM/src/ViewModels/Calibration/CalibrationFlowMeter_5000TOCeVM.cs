/*
 * Runs a certificate screen that captures flow meter temperature calibration and verification
 * values, together with a list of calibration info rows grouped by section. On initialization the
 * screen takes one of two paths. If the certificate is resumed and holds a saved
 * FlowMeterTemperatureTest_5000TOCe, it restores the values and rows from that test. Otherwise it
 * builds fresh rows from the tests that PPMSettings configures for the device model and
 * maintenance type. Save maps the screen back into a new test object and attaches it to the
 * certificate's TOC calibration data. Validity and child messages are both gathered across the
 * grouped rows.
 */
using System.Linq;
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;
using PRIRONOR.TypeMapping;

namespace NorreRo.PPM.ViewModels.Calibration
{
  public class CalibrationFlowMeter_5000TOCeVM : BaseVM<IPPMCertificate>
  {
    private readonly IScreenChildFactory _screenChildFactory;
    private readonly ITypeMapper _mapper;
    private readonly ICertificateDataFactory _certificateDataFactory;
    /// <summary>
    /// Filled once in InitializeViewModel, one group per distinct Section; Save, IsValid and
    /// GetChildMessages all read it.
    /// </summary>
    public NamedList<GroupedRowCalibrationInfoBaseVM> CalibrationInfoData { get; }
    public CalibrationFlowMeter_5000TOCeVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
      : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
    {
      CalibrationInfoData = new NamedList<GroupedRowCalibrationInfoBaseVM>();
      _mapper = mapper;
      _certificateDataFactory = certificateDataFactory;
      _screenChildFactory = screenChildFactory;
      // On each move to the next screen, the certificate specification is asked to verify changes
      // against this screen.
      OnMovingNext += () => { CurrentCertificate.Specification.VerifyChanges(this); };
      Header = new HeaderVM(this, ScreenName);
      Footer = new FooterVM(this);
    }

    public override bool ShouldDisplay()
    {
      // Validation maintenance never shows this screen, even when tests are configured for it.
      if (CurrentCertificate.Customer.MaintenanceType != MaintenanceType.Validation)
      {
        // When the settings lookup returns null, the ?. chain yields null and the line below
        // returns false; the screen shows only if at least one test exists.
        var calibration = PPMSettings
          .GetCalibrationTests(SettingName.CalibrationFlowMeter, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)
          ?.SelectMany(t => t.CalibrationTests);
        return calibration?.Any() ?? false;
      }

      return false;
    }

    public override void InitializeViewModel()
    {
      base.InitializeViewModel();
      var calibrationData = CurrentCertificate.Calibration as CalibrationData_TOC_Full;
      var flowMeterCalibrationTest = calibrationData?.FlowMeterTemperatureTest as FlowMeterTemperatureTest_5000TOCe;
      // This condition and the one below are exact complements, so exactly one of the two fill
      // paths runs.
      if (CurrentCertificate.IsResumed && flowMeterCalibrationTest != null)
      {
        // Copies the saved scalar values, such as the temperature multipliers and adders, onto
        // this screen's properties.
        _mapper.Map(flowMeterCalibrationTest, this);
        // Each saved info becomes a fresh child created by the factory and filled by the mapper,
        // then grouped by its Section. A null info list produces no groups.
        CalibrationInfoData.AddRange((flowMeterCalibrationTest.FlowMeterCalibrationInfoData?.Select((si) =>
            _mapper.Map<CalibrationInfoBase, CalibrationInfoBaseVM>(si, _screenChildFactory.CreateCalibrationInfo(this, si, SettingName.CalibrationFlowMeter))
          ) ?? Enumerable.Empty<CalibrationInfoBaseVM>())
          .GroupBy((grp) => grp.Section)
          .Select((grp) => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp))
        );
      }
      // Also covers a resumed certificate whose saved calibration is missing or of another type;
      // such a screen starts from the configured tests.
      if (!CurrentCertificate.IsResumed || flowMeterCalibrationTest == null)
      {
        // Each configured test becomes a row carrying its parent entry's section. GroupBy keeps
        // sections in first-appearance order: tests in sections A, B, A give groups A(2) and B(1).
        // A null settings result adds nothing.
        CalibrationInfoData.AddRange(
          PPMSettings
            .GetCalibrationTests(SettingName.CalibrationFlowMeter, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)
            ?.SelectMany(m => m.CalibrationTests, (m, t) => _mapper.Map<CalibrationTest, CalibrationInfoBaseVM>(t, _screenChildFactory.CreateCalibrationInfo(this, t, m.Section)))
            .GroupBy(grp => grp.Section)
            .Select(grp => _screenChildFactory.CreateCalibrationInfoGroup(this, grp.Key, grp))
          ?? Enumerable.Empty<GroupedRowCalibrationInfoBaseVM>()
        );
      }
      // Runs after either fill path, so restored and fresh groups are initialized the same way.
      foreach (GroupedRowCalibrationInfoBaseVM item in CalibrationInfoData)
      {
        item.InitializeViewModel();
      }
    }

    public override System.Collections.Generic.IEnumerable<Message> GetChildMessages()
    {
      // Flattens each group's messages in list order.
      return CalibrationInfoData.SelectMany((sp) => sp.Messages);
    }

    protected override void Save()
    {
      // Reuses existing TOC full calibration data. If Calibration is null or of another type, the
      // cast gives null and new data is created, replacing it at the next line.
      CalibrationData_TOC_Full calibration = CurrentCertificate.Calibration as CalibrationData_TOC_Full ??
                                             _certificateDataFactory.CreateCalibrationDataFor_TocFull();

      CurrentCertificate.Calibration = calibration;

      // A new test object is built on every save, so any previously attached test is replaced
      // wholesale rather than updated.
      var testResult = _mapper.Map<CalibrationFlowMeter_5000TOCeVM, FlowMeterTemperatureTest_5000TOCe>(this, _certificateDataFactory.CreateFlowMeterTemperatureTestFor_5000ToCe());
      calibration.FlowMeterTemperatureTest = testResult;

      // Clearing first makes the list hold exactly the current rows, whatever the mapper or
      // factory already put there.
      testResult.FlowMeterCalibrationInfoData.Clear();
      testResult.FlowMeterCalibrationInfoData.AddRange(CalibrationInfoData.SelectMany((grp) => grp.CalibrationInfoData).Select((si) => si.ToModel()));

      // The "F4" numeric format shows four decimal places, so 1.5 displays as 1.5000. Values that
      // are null are skipped because there is nothing to format.
      if (testResult.TemperatureCalibrationAdderT1Value != null)
        testResult.TemperatureCalibrationAdderT1Value.Format = "F4";

      if (testResult.TemperatureCalibrationMultT1Value != null)
        testResult.TemperatureCalibrationMultT1Value.Format = "F4";

      if (testResult.TemperatureVerificationAdderT1Value != null)
        testResult.TemperatureVerificationAdderT1Value.Format = "F4";

      if (testResult.TemperatureVerificationAdderT2Value != null)
        testResult.TemperatureVerificationAdderT2Value.Format = "F4";

      if (testResult.TemperatureVerificationMultT1Value != null)
        testResult.TemperatureVerificationMultT1Value.Format = "F4";

      if (testResult.TemperatureVerificationMultT2Value != null)
        testResult.TemperatureVerificationMultT2Value.Format = "F4";

      // Called last, so the base save runs with the calibration data fully populated.
      base.Save();
    }

    public override bool IsValid
    {
      get
      {
        // All returns true for an empty list, so a screen with no groups depends only on the base
        // check.
        return base.IsValid &&
               CalibrationInfoData.All(i => i.IsValid);
      }
    }
    #region Temperature Calibration
    private decimal? _temperatureCalibrationMultT1Value;
    public decimal? TemperatureCalibrationMultT1Value
    {
      get
      {
        return _temperatureCalibrationMultT1Value;
      }
      set
      {
        // Notifies only on a real change. Decimal equality ignores scale, so setting 1.00 over 1.0
        // raises nothing, and null to null is also no change.
        if (_temperatureCalibrationMultT1Value != value)
        {
          _temperatureCalibrationMultT1Value = value;
          RaisePropertyChanged(nameof(TemperatureCalibrationMultT1Value));
        }
      }
    }

    private decimal? _temperatureCalibrationAdderT1Value;
    public decimal? TemperatureCalibrationAdderT1Value
    {
      get
      {
        return _temperatureCalibrationAdderT1Value;
      }
      set
      {
        if (_temperatureCalibrationAdderT1Value != value)
        {
          _temperatureCalibrationAdderT1Value = value;
          RaisePropertyChanged(nameof(TemperatureCalibrationAdderT1Value));
        }
      }
    }

    #endregion

    #region Temperature Verification

    private decimal? _temperatureVerificationMultT1Value;
    public decimal? TemperatureVerificationMultT1Value
    {
      get
      {
        return _temperatureVerificationMultT1Value;
      }
      set
      {
        if (_temperatureVerificationMultT1Value != value)
        {
          _temperatureVerificationMultT1Value = value;
          RaisePropertyChanged(nameof(TemperatureVerificationMultT1Value));
        }
      }
    }
    private decimal? _temperatureVerificationMultT2Value;
    public decimal? TemperatureVerificationMultT2Value
    {
      get
      {
        return _temperatureVerificationMultT2Value;
      }
      set
      {
        if (_temperatureVerificationMultT2Value != value)
        {
          _temperatureVerificationMultT2Value = value;
          RaisePropertyChanged(nameof(TemperatureVerificationMultT2Value));
        }
      }
    }

    private decimal? _temperatureVerificationAdderT1Value;
    public decimal? TemperatureVerificationAdderT1Value
    {
      get
      {
        return _temperatureVerificationAdderT1Value;
      }
      set
      {
        if (_temperatureVerificationAdderT1Value != value)
        {
          _temperatureVerificationAdderT1Value = value;
          RaisePropertyChanged(nameof(TemperatureVerificationAdderT1Value));
        }
      }
    }
    private decimal? _temperatureVerificationAdderT2Value;
    public decimal? TemperatureVerificationAdderT2Value
    {
      get
      {
        return _temperatureVerificationAdderT2Value;
      }
      set
      {
        if (_temperatureVerificationAdderT2Value != value)
        {
          _temperatureVerificationAdderT2Value = value;
          RaisePropertyChanged(nameof(TemperatureVerificationAdderT2Value));
        }
      }
    }
    #endregion
  }


  /// <summary>
  /// Declares no rules of its own, so only the rules inherited from the base validator apply.
  /// </summary>
  public class CalibrationFlowMeter_5000TOCeVMValidator : MiraCalBaseValidator<CalibrationFlowMeter_5000TOCeVM>
  {
  }
}
