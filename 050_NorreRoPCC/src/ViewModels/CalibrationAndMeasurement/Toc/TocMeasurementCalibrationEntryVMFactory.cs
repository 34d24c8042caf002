/*
 * Factory for TOC measurement row view models. It keeps the services given at construction and
 * combines them with the parent, nominal label and limit on each CreateEntryVm call, returning a
 * new instance every time.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
  public class TocMeasurementCalibrationEntryVMFactory : ITocMeasurementCalibrationEntryVMFactory
  {
    private readonly ICertificateNavigation _certificateNavigation;
    private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
    private readonly ILanguageInstance _languageInstance;
    private readonly IProxy _proxy;

    public TocMeasurementCalibrationEntryVMFactory(
      ILanguageInstance languageInstance,
      ICertificateNavigation certificateNavigation,
      IProxy proxy,
      IDateTimeFormatProvider dateTimeFormatProvider)
    {
      this._languageInstance = languageInstance;
      this._certificateNavigation = certificateNavigation;
      this._proxy = proxy;
      this._dateTimeFormatProvider = dateTimeFormatProvider;
    }

    public TocMeasurementCalibrationEntryVM CreateEntryVm(
      TocCalibrationVM parentVm,
      string nominal,
      decimal limit)
    {
      // Uses the constructor without a screen name, so rows built here carry a null screenName.
      return new TocMeasurementCalibrationEntryVM(this._proxy, this._certificateNavigation, this._languageInstance, this._dateTimeFormatProvider, parentVm, nominal, limit);
    }
  }
}
