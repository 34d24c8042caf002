using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace NorreRo.CommonUi.ScreenElements.TestLoad
{
	/// <summary>
	///  creates view models for a TestLoadViewModel and inheritors, and destroys it at the end.
	/// </summary>
	public interface ITestLoadViewModelFactory
	{
		/// <summary>
		///  Creates a view model.
		/// </summary>
		/// <typeparam name="TSetCandidate"> The type of the command that will be triggered when the user is changing the test load value.</typeparam>
		/// <returns> The created foundation model.</returns>
		ITestLoadViewModel<TSetCandidate> CreateModel<TSetCandidate>() where TSetCandidate : LoadCandidate, new();

		/// <summary>
		///  Creates a view model of the specific type.
		/// </summary>
		/// <typeparam name="TViewModel"> The type of the view model.</typeparam>
		/// <returns> The created view model</returns>
		TViewModel CreateTypedModel<TViewModel>() where TViewModel: ITestLoadViewModelBase;

		/// <summary>
		///  Safely destroys a view model
		/// </summary>
		/// <typeparam name="TSetCandidate"> The type of the set value command of the model.</typeparam>
		/// <param name="viewModel"> the model to destroy.</param>
		void ReleaseModel<TSetCandidate>(ITestLoadViewModel<TSetCandidate> viewModel)
			where TSetCandidate : LoadCandidate, new();

		/// <summary>
		///  Safely destroys a view model
		/// </summary>
		/// <typeparam name="TViewModel">The type of the view model</typeparam>
		/// <param name="viewModel">The model to destroy</param>
		void ReleaseModel<TViewModel>(TViewModel viewModel)
			where TViewModel : ITestLoadViewModelBase;
	}
}
