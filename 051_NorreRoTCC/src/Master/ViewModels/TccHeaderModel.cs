/*
 * Holds the wizard header's current content and passes title changes, initialization and disposal
 * on to it. Content can only be replaced through SetContent. SetContent accepts only
 * IHeaderContent instances and raises a change notification for bindings.
 */
namespace NorreRo.TCC.Master.ViewModels
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;

	using PRIRONOR.Translations;
	using PRIRONOR.WPF.MVVM;

	public class TccHeaderModel : Engine.ViewModels.ViewModel, Engine.ViewModels.Wizard.IHeaderModel
	{
		private bool _isDisposed;
		private IHeaderContent _content;

		/// <summary>
		/// Constructor
		/// </summary>
		public TccHeaderModel(ILanguageManager languageManager)
		{
			LanguageManager = languageManager;
		}

		public ILanguageManager LanguageManager { get; }

		public IHeaderContent Content
		{
			get { return _content; }
			private set
			{
				_content = value;
				RaisePropertyChanged("Content");
			}
		}

		public void SetContent(Engine.Workflow.Screen.IInitializable content)
		{
			if (content is IHeaderContent headerContent)
			{
				Content = headerContent;
				return;
			}

			throw new ArgumentException($"Parameter content must be of type {nameof(IHeaderContent)}");
		}

		public void SetContentTitle(IChangeableString title)
		{
			// Does nothing when no content is set or when the content has no title object.
			Content?.ContentTitle?.SetTitle(title);
		}

		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				// Content is disposed only when it implements IDisposable.
				if (disposing)
				{
					(Content as IDisposable)?.Dispose();
				}

				_isDisposed = true;
			}

			base.Dispose(disposing);
		}

		public Task InitializeContent(CancellationToken cancellationToken)
		{
			// Returns a completed task when no content is set, so callers can always await the
			// result.
			return Content?.Initialize(cancellationToken) ?? Task.CompletedTask;
		}
	}
}
