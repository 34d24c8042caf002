/*
 * Generic view model for choosing an LMDC opt-out reason of type T. The constructor sets only the
 * title, an empty AvailableReasons collection and the commands; Initialize must run to fill the
 * list, fetching the reasons through MediatR and labelling each from IReasonDescriptions. OK is
 * allowed once SelectedReason is set and closes with true, and cancel closes with false.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MediatR;
using NorreRo.Common.Application.Audit.Queries.GetLmdcOptOutReasons;
using NorreRo.CommonUi.Services.Screens;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcOptOutDialog.ViewModel
{
    public class LmdcOptOutDialogViewModel<T> : WorkspaceModel
    {
        private readonly LmdcOptOutDialogTranslations _translations;
        private readonly IMediator _mediator;
        /// <summary>
        /// Label source whose entries pair a reason in Item1 with its label in Item2.
        /// </summary>
        private readonly IReasonDescriptions<T, IChangeableString> _descriptions;
        
        public ObservableCollection<ChangeableOptionItem<T>> AvailableReasons { get; }
        public ChangeableOptionItem<T> SelectedReason { get; set; }
        
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public LmdcOptOutDialogViewModel(
            LmdcOptOutDialogTranslations translations,
            IMediator mediator,
            IReasonDescriptions<T, IChangeableString> descriptions)
        {
            this._translations = translations ?? throw new ArgumentNullException(nameof(translations));
            this._mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this._descriptions = descriptions ?? throw new ArgumentNullException(nameof(descriptions));

            this.Title = ChangeableString.Create(this._translations, t => t.Title);
            this.AvailableReasons = new ObservableCollection<ChangeableOptionItem<T>>();

            this.OkCommand = new RelayCommand(this.Ok, () => this.SelectedReason != null);
            this.CancelCommand = new RelayCommand(this.Cancel);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // The cancellation token is passed to the query; because of ConfigureAwait(false), the
            // loop below may continue off the calling context.
            var reasons = await this._mediator.Send(new GetLmdcOptOutReasonsQuery<T>(), cancellationToken).ConfigureAwait(false);
            var descriptions = this._descriptions.GetDescriptions();

            // Entries are appended in query order without clearing, so a second Initialize call
            // adds a second full set; a reason with no matching description gets the Item2 of
            // FirstOrDefault's default.
            foreach (var reason in reasons)
            {
                this.AvailableReasons.Add(new ChangeableOptionItem<T>(
                    reason,
                    descriptions.FirstOrDefault(x => x.Item1.Equals(reason)).Item2));
            }
        }

        private void Ok() => this.Close(true);
        private void Cancel() => this.Close(false);
    }
}
