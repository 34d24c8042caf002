/*
 * Requires every condition entry to be answered; the "RuleReq_{0}" message receives the entry's
 * key as its argument.
 */
using System.Linq.Expressions;
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.GALRITIA.ViewModels.ConditionReport
{
    public class ConditionReportEntryVMValidation : MiraCalBaseValidator<ConditionReportEntryVM>
    {
        public ConditionReportEntryVMValidation()
        {
            RuleFor(x => x.Condition).Must((vm, val) => val.HasValue).WithMessage("RuleReq_{0}", vm => vm.EntryKey);
        }
    }
}
