/*
 * Validates an option row: a Yes/No answer is required only for mandatory options, and comments
 * are checked only while they are visible.
 */
using FluentValidation;
using NorreRo.Core.Common;

namespace NorreRo.PPM.ViewModels.TasksPerformed
{
	/// <summary>
	/// Option Info VM Validator.
	/// </summary>
	public class OptionInfoVMValidator : MiraCalBaseValidator<OptionInfoVM>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public OptionInfoVMValidator()
		{
			// The option's Name fills the {0} placeholder in the message key.
			this.RuleFor(x => x.IsActionDone).NotNull().When(vm => vm.IsMandatory).WithMessage("RuleReq_{0}", vm => vm.Name);
			// The 100-character cap matches the "/100" counter shown by CommentsLength.
			this.RuleFor(x => x.Comments).NotEmpty().When(vm => vm.IsCommentsVisible).WithMessage("RuleReq_Comments").Length(0, 100).When(vm => vm.IsCommentsVisible).WithMessage("RuleMaxLen100_Comments");
		}
	}
}
