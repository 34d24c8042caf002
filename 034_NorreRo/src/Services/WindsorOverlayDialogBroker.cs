/*
 * Shows a dialog model resolved from a Windsor container by publishing it through the Dialog
 * property, which raises PropertyChanged on every change. When the dialog raises DialogEnded, the
 * callback for its result runs. The handler then unsubscribes, runs cleanUp, releases the dialog
 * to the container and clears Dialog. If the dialog context has SuppressDialog set, the callback
 * for the context's default result runs at once and nothing is shown. An optional init task delays
 * showing until it completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Castle.Windsor;
using NorreRo.Engine.Services;

namespace NorreRo.Services
{
	public class WindsorOverlayDialogBroker : IOverlayDialogBroker, INotifyPropertyChanged
	{
		private readonly IWindsorContainer _container;
		private readonly IDialogContextFactory _contextFactory;

		private object _dialog;

		public WindsorOverlayDialogBroker(IWindsorContainer container, IDialogContextFactory contextFactory)
		{
			_container = container ?? throw new ArgumentNullException(nameof(container));
			_contextFactory = contextFactory ?? throw new ArgumentNullException(nameof(contextFactory));
		}


		public object Dialog
		{
			get { return _dialog; }
			private set
			{
				// Objects are compared by reference, so assigning the instance already shown
				// raises no notification.
				if (Dialog == value) { return; }
				_dialog = value;
				RaisePropertyChanged();
			}
		}

		public void ShowDialog<TDialog, TResult>(IDictionary<TResult, Action<TDialog>> resultCallbacks,
		                                         Func<TDialog, Task>                    initFunc = null,
		                                         Action<TDialog>                        cleanUp = null)
			where TDialog : IDialogModel<TResult>
		{
			if (resultCallbacks == null) { throw new ArgumentNullException(nameof(resultCallbacks)); }
			var dialog          = _container.Resolve<TDialog>();
			var context         = _contextFactory.CreateOrGetContext<TResult>();
			if (context.SuppressDialog)
			{
				// If the default result has no entry, or its callback is null, nothing runs.
				if (resultCallbacks.TryGetValue(context.DefaultResult, out var callback) && callback != null) { callback(dialog); }
				return;
			}

			// The handler is declared as null first so the lambda can refer to itself and
			// unsubscribe.
			EventHandler<DialogEndedEventArgs<TResult>> onDialogEnded = null;
			onDialogEnded = (sender, args) =>
			{
				if (resultCallbacks.TryGetValue(args.DialogResult, out var resultCallback) && resultCallback != null) { resultCallback(dialog); }
				dialog.DialogEnded -= onDialogEnded;
				cleanUp?.Invoke(dialog);
				_container.Release(dialog);
				// Clearing Dialog last lets cleanUp still work on the shown instance.
				Dialog = null;
			};
			dialog.DialogEnded += onDialogEnded;

			var initTask = initFunc?.Invoke(dialog);
			// Without an init task the dialog is shown immediately, possibly before its handlers
			// end it.
			if (initTask == null) { Dialog = dialog; }
			else { ShowWhenInitialized(dialog, initTask); }
		}

		// Runs as async void so a failed initialization is raised on the current context.
		private async void ShowWhenInitialized(object dialog, Task initTask)
		{
			await initTask;
			// Runs only after initTask completes successfully; a faulted task throws at the await,
			// so this line is skipped.
			Dialog = dialog;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
