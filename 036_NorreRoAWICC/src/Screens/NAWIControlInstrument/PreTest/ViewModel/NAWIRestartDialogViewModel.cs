/*
 * Backs a dialog that asks whether to restart or continue a NAWI pre-test. Restart is enabled only
 * after the user picks one of two cancellation reasons. Continue is enabled only when the dialog
 * was built as dismissable, which the single-argument constructor does by default. Both commands
 * close the dialog, passing true for restart and false for continue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using NorreRo.CommonUi.Screens.CancelTestDialog;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest.ViewModel
{
	public class NAWIRestartDialogViewModel : WorkspaceModel
	{
		private readonly bool _dismissable;
		private readonly CancelTestDialogTranslations _translations;
		public IReadOnlyCollection<ChangeableOptionItem<ValueChangeReason>> Reasons { get; private set; }

		public ChangeableOptionItem<ValueChangeReason> SelectedReason { get; set; }

		/// <summary>
		/// dismissable affects only whether Continue can run; translations is required because the
		/// title and reason texts are built from it.
		/// </summary>
		public NAWIRestartDialogViewModel(bool dismissable, CancelTestDialogTranslations translations)
		{
			_dismissable = dismissable;
			_translations = translations ?? throw new ArgumentNullException(nameof(translations));

			Title = ChangeableString.Create(
				_translations, 
				t => t.RestartingTitle);

			RestartCommand = new RelayCommand(RestartTest, CanRestartTest);
			ContinueCommand = new RelayCommand(ContinueTest, CanContinueTest);

			InitializeReasons();
		}

		public NAWIRestartDialogViewModel(CancelTestDialogTranslations translations) : this(true, translations)
		{

		}

		/// <summary>
		/// Builds the two selectable reasons, each pairing a ValueChangeReason with a changeable
		/// string bound to the translations, and stores them as a list.
		/// </summary>
		private void InitializeReasons()
		{
			Reasons = new Dictionary<ValueChangeReason, IChangeableString> {
				{ ValueChangeReason.CancelIncorrectTestSetupParams, 
					ChangeableString.Create<CancelTestDialogTranslations>(_translations,t => t.IncorrectTestSetupParams) },
				{ ValueChangeReason.CancelInterrupted,
					ChangeableString.Create<CancelTestDialogTranslations>(_translations,t => t.TestInterrupted) }
			}.Select(x => new ChangeableOptionItem<ValueChangeReason>(x.Key, x.Value)).ToList();

		}

		public ICommand RestartCommand { get; }
		public ICommand ContinueCommand { get; }

		private bool CanContinueTest()
		{
			return _dismissable;
		}

		private void ContinueTest()
		{
			Close(false);
		}

		private bool CanRestartTest()
		{
			// Restart stays disabled until a reason has been chosen.
			return SelectedReason != null;
		}

		private void RestartTest()
		{
			Close(true);
		}
	}
}
