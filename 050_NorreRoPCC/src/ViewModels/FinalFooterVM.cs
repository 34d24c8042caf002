/*
 * PCC final-screen footer, passing the owning view model straight to its base.
 */
namespace NorreRo.PCC.ViewModels
{
	using NorreRo.Core.ViewModels;

	public class FinalFooterVM : FinalFooterViewModel
	{
		#region Constructor
		public FinalFooterVM(MiraCalBaseViewModel viewModel) : base(viewModel)
		{
		}
		#endregion
	}
}
