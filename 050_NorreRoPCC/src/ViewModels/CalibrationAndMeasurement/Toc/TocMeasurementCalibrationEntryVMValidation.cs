/*
 * Validation rules that require both TOC readings on a measurement row, each reported under its
 * own message key.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
  public class TocMeasurementCalibrationEntryVMValidation : MiraCalBaseValidator<TocMeasurementCalibrationEntryVM>
  {
    public TocMeasurementCalibrationEntryVMValidation()
    {
      this.RuleFor<decimal?>(x => x.TOC1).Must((vm, p) => p.HasValue).WithMessage("RuleReq_TOCref");
      // The key is chosen per row at validation time: AsFound gives "RuleReq_TOCbefore" and any
      // other option gives "RuleReq_TOCafter". A null stored option is first replaced by the
      // enum's default value.
      this.RuleFor<decimal?>(x => x.TOC2).Must((vm, p) => p.HasValue).WithMessage("{0}", new System.Func<TocMeasurementCalibrationEntryVM, object>[]
      {
        vm => vm.ParentVM.StoredOption.GetValueOrDefault() != Options.AsFound ? "RuleReq_TOCafter" : "RuleReq_TOCbefore"
      });
    }
  }
}
