/*
 * Validator for SystemPartInfoBaseVM that adds no rules of its own.
 */
namespace NorreRo.PCC.ViewModels
{
	using NorreRo.Core.Common;

	public class SystemPartInfoBaseVMValidator : MiraCalBaseValidator<SystemPartInfoBaseVM>
	{
		public SystemPartInfoBaseVMValidator()
		{

		}
	}
}
