/*
 * Shows modal choice dialogs and returns the result bound to the option the user picks. ShowDialog
 * first asks the context factory for a context for the result type. That context can suppress the
 * dialog and return a default instead. Otherwise ShowDialog builds a DialogViewModel, adds one
 * option per DialogOptionInfo and hands it to the visualization service as a modal workspace. The
 * yes/no and OK variants wrap ShowDialog with bool results, while error dialogs skip this path and
 * use a plain message box.
 */
using System;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.Shared.Services.WeighingDevice;
using PRIRONOR.WPF.MVVM;
using NorreRo.CommonUi.Services.Dialogs.ViewModel;

namespace NorreRo.CommonUi.Services.Dialogs
{
    public class DialogService : IDialogService
    {
        private readonly IVisualizationService _visualizationService;
        private readonly IDialogContextFactory _contextFactory;

        public DialogService(IVisualizationService visualizationService, IDialogContextFactory contextFactory)
        {
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _contextFactory = contextFactory ?? throw new ArgumentNullException(nameof(contextFactory));
        }

        public TResult ShowDialog<TResult>(IChangeableString description, params DialogOptionInfo<TResult>[] options)
        {
            // A null title is passed through to the dialog view model unchanged.
            return ShowDialog(null, description, options);
        }

        public TResult ShowDialog<TResult>(IChangeableString title, IChangeableString description, params DialogOptionInfo<TResult>[] options)
        {
            if (description == null)
            {
                throw new ArgumentNullException(nameof(description));
            }

            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            // Suppression is checked after argument validation, so null arguments still throw
            // while dialogs are suppressed.
            var context = _contextFactory.CreateOrGetContext<TResult>();

            if (context.SuppressDialog)
            {
                return context.DefaultResult;
            }

            using (var dialog = new DialogViewModel(title, description))
            {
                // Options appear in the order given; an empty array yields a dialog with nothing
                // for the select command to accept.
                foreach (var opt in options)
                {
                    dialog.AddOption(opt.Result, opt.Display, opt.Description);
                }

                // A false return from the modal show counts as no selection and becomes a
                // DialogException.
                if (!_visualizationService.ShowModalWorkspace(dialog))
                {
                    throw new DialogException("Something went wrong... dialog returned no results?");
                }

                // SelectedOption holds the Result of the chosen DialogOptionInfo as an object, so
                // this cast gets back the TResult it was added with.
                return (TResult)dialog.SelectedOption;
            }
        }

        public bool ShowYesNoDialog(IChangeableString title, IChangeableString description, IChangeableString yesDescription, IChangeableString noDescription)
        {
            // Yes maps to true and No to false; both display labels are fixed English text.
            return ShowDialog(title, description,
                new DialogOptionInfo<bool>(true, ChangeableString.Create("Yes"), yesDescription),
                new DialogOptionInfo<bool>(false, ChangeableString.Create("No"), noDescription));
        }

        public bool ShowOkDialog(IChangeableString title, IChangeableString description, IChangeableString okDescription)
        {
            return ShowDialog(title, description,
                new DialogOptionInfo<bool>(true, ChangeableString.Create("Ok"), okDescription));
        }

        public void ShowErrorDialog(IChangeableString description, string errorMessage)
        {
            if (description == null)
            {
                throw new ArgumentNullException(nameof(description));
            }

            // Description and error text go on separate lines under an empty caption; a null
            // errorMessage simply adds nothing after the newline.
            System.Windows.MessageBox.Show(description.Value + "\n" + errorMessage, string.Empty,
                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
        }
    }
}
