/*
 * PCC footer that passes the owning view model straight to its base.
 */
namespace NorreRo.PCC.ViewModels
{
	using NorreRo.Core.ViewModels;

	public class FooterVM : GenericFooterViewModel
	{
		#region Constructor
		public FooterVM(MiraCalBaseViewModel viewModel) : base(viewModel)
		{
		}
		#endregion
	}
}
