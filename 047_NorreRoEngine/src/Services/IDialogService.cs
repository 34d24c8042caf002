using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Services
{
	/// <summary>
	/// Shows dialogs whose texts are IChangeableString values. Generic option dialogs return a
	/// TResult, yes/no and OK dialogs return a bool, and the error dialog also takes a plain error
	/// message.
	/// </summary>
	public interface IDialogService
	{
		TResult ShowDialog<TResult>(IChangeableString description, params DialogOptionInfo<TResult>[] options);
		TResult ShowDialog<TResult>(IChangeableString title, IChangeableString description, params DialogOptionInfo<TResult>[] options);
		bool ShowYesNoDialog(IChangeableString title, IChangeableString description,
			IChangeableString yesDescription, IChangeableString noDescription);
		bool ShowOkDialog(IChangeableString title, IChangeableString description, IChangeableString okDescription);
		void ShowErrorDialog(IChangeableString description, string errorMessage);
	}
}
