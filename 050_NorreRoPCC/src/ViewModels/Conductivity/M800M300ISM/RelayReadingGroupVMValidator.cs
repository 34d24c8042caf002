/*
 * Validator for relay reading groups that declares no rules in its constructor.
 */
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM
{
    public class RelayReadingGroupVMValidator : MiraCalBaseValidator<RelayReadingGroupVM>
    {
        public RelayReadingGroupVMValidator()
        {
        }
    }
}
