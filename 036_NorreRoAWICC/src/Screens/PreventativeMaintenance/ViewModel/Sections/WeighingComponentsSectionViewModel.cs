/*
 * Edits the weighing components section of a preventative maintenance record: two choices from a
 * shared answer list plus a free-text comment. Initialize must run after construction. It fills
 * the answer list, selects the stored values, registers the three properties as validatables,
 * subscribes to their change events and validates once. After that, any change to a property
 * rebuilds a WeighingComponentsDto from the current values and validates it as a whole. The result
 * is then registered on each of the three properties. Dispose undoes the subscriptions and
 * registrations.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using NorreRo.Common.Application;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.AWICC.Screens.CommonElements;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections
{
    public class WeighingComponentsSectionViewModel : FocusableViewModel
    {
        private PreventativeMaintenanceTranslations _translations;
        /// <summary>
        /// Makes the cleanup in Dispose run only once, however often Dispose is called.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Validates the whole DTO, so one result covers all three properties.
        /// </summary>
        private readonly IDataValidator<WeighingComponentsDto> _validator;
        public ViewModelPropertyEx<ChangeableOptionItem<string>> WeighingConveyor { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Loadcell { get; set; }
        /// <summary>
        /// Both choice properties select from this one list; Initialize appends to it without
        /// clearing it first.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> AnswerItems { get; } = new ObservableCollection<ChangeableOptionItem<string>>();
        public ViewModelPropertyEx<string> Comments { get; }

        public WeighingComponentsSectionViewModel(
            ILogger logger,
            PreventativeMaintenanceTranslations translations,
            IDataValidator<WeighingComponentsDto> dataValidator)
            : base(logger, translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));

            WeighingConveyor = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(WeighingConveyor), _translations, ViewModelPropertyOptions.ValidateOnChange);
            Loadcell = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Loadcell), _translations, ViewModelPropertyOptions.ValidateOnChange);
            Comments = new ViewModelPropertyEx<string>(nameof(Comments), _translations, ViewModelPropertyOptions.ValidateOnChange);
        }

        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance, CancellationToken cancellationToken)
        {
            if (preventativeMaintenance == null)
                throw new ArgumentNullException(nameof(preventativeMaintenance));

            IsCompleted = preventativeMaintenance.IsCompleted;

            // Each raw answer value is paired with its translated label for display.
            foreach (var item in preventativeMaintenance.AnswersItems)
                AnswerItems.Add(new ChangeableOptionItem<string>(item, _translations.GetChangeable(item)));

            // If the stored value matches no answer item, FirstOrDefault leaves the selection
            // null. For example, stored "A" with items "B" and "C" gives null, and CreateDto then
            // writes null back.
            WeighingConveyor.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.WeighingComponents.WeighingConveyor);
            Loadcell.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.WeighingComponents.Loadcell);
            Comments.Value = preventativeMaintenance.WeighingComponents.Comments;

            AddValidables(
                WeighingConveyor,
                Loadcell,
                Comments);

            // Subscribing only after the values are set means the assignments above do not trigger
            // the change handlers.
            SubscribeAfterChange();

            // Validates the loaded values right away, so existing errors are registered before any
            // edit.
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);
        }

        private void SubscribeAfterChange()
        {
            WeighingConveyor.AfterValueChange += AfterValueChange;
            Loadcell.AfterValueChange += AfterValueChange;
            Comments.AfterValueChange += AfterValueChange;
        }

        private void UnsubscribeAfterChange()
        {
            WeighingConveyor.AfterValueChange -= AfterValueChange;
            Loadcell.AfterValueChange -= AfterValueChange;
            Comments.AfterValueChange -= AfterValueChange;
        }

        /// <summary>
        /// Handles both choice properties; a separate overload is needed because Comments raises
        /// events with string arguments.
        /// </summary>
        private async void AfterValueChange(object sender, PRIRONOR.WPF.MVVM.AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Change events carry no token, so validation runs uncancellable.
        /// </summary>
        private async void AfterValueChange(object sender, PRIRONOR.WPF.MVVM.AfterValueChangeEventArgs<string> e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Every property registers the same result, which lets each one pick up the messages that
        /// concern it; the return value is the overall success.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            var result = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);

            WeighingConveyor.RegisterValidatedResult(result);
            Loadcell.RegisterValidatedResult(result);
            Comments.RegisterValidatedResult(result);

            return result.IsSuccess;
        }

        /// <summary>
        /// Unselected choices become null values. Comments is read through an explicit conversion
        /// of the property wrapper to string.
        /// </summary>
        public WeighingComponentsDto CreateDto()
        {
            return new WeighingComponentsDto
            {
                WeighingConveyor = WeighingConveyor.Value?.Value,
                Loadcell = Loadcell.Value?.Value,
                Comments = (string)Comments
            };
        }

        /// <summary>
        /// Handlers and validatables are removed only when disposing is true, while the base class
        /// is called on every invocation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    UnsubscribeAfterChange();
                    RemoveValidables(
                        WeighingConveyor,
                        Loadcell,
                        Comments);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
