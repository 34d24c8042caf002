/*
 * Validates the reference screen with only the rules of its base validator.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.Reference
{
    public class ReferenceVMValidator : MiraCalBaseValidator<ReferenceVM>
    {
        public ReferenceVMValidator()
        {
        }
    }
}
