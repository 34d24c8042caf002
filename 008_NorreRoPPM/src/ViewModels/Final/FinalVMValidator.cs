/*
 * FluentValidation rules for FinalVM: Comments may be null, empty or up to 500 characters, and
 * anything longer reports the RuleMaxLen500_Comments message key.
 */
using FluentValidation;
#region Using directives

using NorreRo.Core.Common;
using PRIRONOR.Certificates.PPM;
using PRIRONOR.Certificates.PPM.Specification;

#endregion

namespace NorreRo.PPM.ViewModels.Final
{
     // FinalVM
     public class FinalVMValidator : MiraCalBaseValidator<FinalVM>
     {
         public FinalVMValidator()
         {
             RuleFor(x => x.Comments).Length(0, 500).WithMessage("RuleMaxLen500_Comments");

         }

     }


}
