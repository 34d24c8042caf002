/*
 * Adds no rules of its own beyond the base validator for channel reading groups.
 */
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM
{
    public class ChannelReadingGroupVMValidator : MiraCalBaseValidator<ChannelReadingGroupVM>
    {
    }
}
