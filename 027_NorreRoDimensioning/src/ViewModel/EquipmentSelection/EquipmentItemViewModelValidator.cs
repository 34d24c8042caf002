/*
 * Defines the validation rules for an equipment item view model, using properties the item
 * computes itself. A unit-system mismatch and a box outside the device's measurable range each
 * produce a message key. Any calibration state other than success adds a warning: its text comes
 * from the item's translations and reports days overdue when the date has passed.
 */
using System;
using System.Windows.Controls;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.ViewModel.EquipmentSelection
{
    public class EquipmentItemViewModelValidator : BaseValidator<EquipmentItemViewModel>
    {
        public EquipmentItemViewModelValidator()
        {
            RuleFor(x => x.IsInTheSameMeasureSystem).Must((vm, p) =>
                    vm.IsInTheSameMeasureSystem)
                .WithMessage("BoxSystemValidation");

            // Marked as a warning, so a box outside the device's range stays usable but flagged.
            RuleFor(x => x.IsDeviceAbleToMeasureBox).Must((vm, p) =>
                    vm.IsDeviceAbleToMeasureBox)
                .WithState(vm => MessageType.Warning)
                .WithMessage("BoxDimensionValidation");

            RuleFor(x => x.CalibrationDue).Must((vm, p) =>
                     vm.CalibrationDueResult == IndicationResult.Success)
                    .WithState(x => MessageType.Warning)
                    .WithMessage("{0}", x => {
                        // The message is built per item when validation runs, so it reflects the
                        // calibration state at that moment.
                        if (x.CalibrationDueResult == IndicationResult.Failure ||
                            x.CalibrationDueResult == IndicationResult.Failure2)
                        {
                            // Counts whole days since the due date, rounded with
                            // RoundToNearest(1), for example a date 3.4 days past gives 3.
                            double numberOfDaysPastCalibrationDueDate = (DateTime.Now - x.CalibrationDue.Value).TotalDays
                            .RoundToNearest(1);
                            return string.Format((x.Translations)["CalibrationOver"], numberOfDaysPastCalibrationDueDate);
                        }
                        // Calibration due within 30 days but not yet past uses the plain
                        // translated text with no day count.
                        return (x.Translations)["CalibrationDue"];
                    });
        }
    }
}
