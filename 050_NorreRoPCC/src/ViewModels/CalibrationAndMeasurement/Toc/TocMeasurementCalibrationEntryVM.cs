/*
 * View model for one TOC measurement row: it holds a nominal label and a fixed limit, takes two
 * readings, TOC1 and TOC2, and derives their difference and a pass/fail indication. TOCdiff and
 * WithinLimits are computed on every read, so each reading setter raises notifications for them
 * too. GetCalibrationData packs the row into a TocCalibrationDataEntry, and ReadMeasurement loads
 * the readings back from one.
 */
using System;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.TocCalibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
  public class TocMeasurementCalibrationEntryVM : BaseChildVM<IPCCCertificate, TocCalibrationVM>
  {
    private decimal? _toc1;
    private decimal? _toc2;

    /// <summary>
    /// The certificate comes from parentVm.CurrentCertificate, so a null parentVm throws during
    /// construction.
    /// </summary>
    public TocMeasurementCalibrationEntryVM(
      IProxy proxy,
      ICertificateNavigation navigation,
      ILanguageInstance language,
      string screenName,
      IDateTimeFormatProvider dateTimeFormatProvider,
      TocCalibrationVM parentVm,
      string nominal,
      decimal limit)
      : base(parentVm.CurrentCertificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
    {
      this.Nominal = nominal;
      this.Limit = limit;
    }

    /// <summary>
    /// Forwards null for screenName.
    /// </summary>
    public TocMeasurementCalibrationEntryVM(
      IProxy proxy,
      ICertificateNavigation navigation,
      ILanguageInstance language,
      IDateTimeFormatProvider dateTimeFormatProvider,
      TocCalibrationVM parentVm,
      string nominal,
      decimal limit)
      : this(proxy, navigation, language, null, dateTimeFormatProvider, parentVm, nominal, limit)
    {
    }

    public string Nominal { get; }

    public decimal? TOC1
    {
      get => this._toc1;
      set
      {
        // Assigning the current value, including null over null, returns without raising any
        // notification.
        if (this._toc1 == value)
          return;
        this._toc1 = value;
        this.RaisePropertyChanged(() => this.TOC1);
        this.RaisePropertyChanged(() => this.TOCdiff);
        this.RaisePropertyChanged(() => this.WithinLimits);
      }
    }

    public decimal? TOC2
    {
      get => this._toc2;
      set
      {
        if (this._toc2 == value)
          return;
        this._toc2 = value;
        this.RaisePropertyChanged(() => this.TOC2);
        this.RaisePropertyChanged(() => this.TOCdiff);
        this.RaisePropertyChanged(() => this.WithinLimits);
      }
    }

    public decimal? TOCdiff
    {
      get
      {
        // TOCdiff is defined only when both readings are present: TOC1 = 500 and TOC2 = 540 give
        // 40, while a missing TOC2 gives null.
        if (this.TOC1.HasValue)
        {
          if (this.TOC2.HasValue)
          {
            return this.TOC2 - this.TOC1;
          }
        }
        return new decimal?();
      }
    }

    public decimal Limit { get; }

    public IndicationResult WithinLimits => this.CheckWithinLimits();

    private IndicationResult CheckWithinLimits()
    {
      decimal? tocdiff = this.TOCdiff;
      if (!tocdiff.HasValue)
        return IndicationResult.NotSet;
      // The boundary is inclusive and the sign is dropped: with Limit 50, a diff of -50 passes and
      // 50.01 fails.
      return Math.Abs(tocdiff.Value) <= this.Limit ? IndicationResult.Pass : IndicationResult.Fail;
    }

    /// <summary>
    /// Success stores the indication at call time, which is NotSet when either reading is missing;
    /// TOC1 goes into the TOCRef field.
    /// </summary>
    public TocCalibrationDataEntry GetCalibrationData() => new TocCalibrationDataEntry()
    {
      Limit = new DecimalNumberDisplay()
      {
        Actual = new decimal?(this.Limit)
      },
      Success = this.WithinLimits,
      Nominal = this.Nominal,
      TOCRef = new DecimalNumberDisplay()
      {
        Actual = this.TOC1
      },
      TOC2 = new DecimalNumberDisplay()
      {
        Actual = this.TOC2
      },
      TOCDiff = new DecimalNumberDisplay()
      {
        Actual = this.TOCdiff
      }
    };

    public void ReadMeasurement(TocCalibrationDataEntry measurement)
    {
      // Assigning through the properties fires the usual change notifications, and the explicit
      // casts turn the stored fields into nullable decimals.
      this.TOC1 = (decimal?) measurement.TOCRef;
      this.TOC2 = (decimal?) measurement.TOC2;
    }
  }
}
