/*
 * This validator adds no rules of its own, so only what MiraCalBaseValidator sets up runs for this
 * view model.
 */
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.MeasurementUnits.Parts
{

    public class GroupedRowMeasurementPartInfoBaseVMValidator : MiraCalBaseValidator<GroupedRowMeasurementPartInfoBaseVM>
    {
        public GroupedRowMeasurementPartInfoBaseVMValidator()
        {            
        }
    }
}
