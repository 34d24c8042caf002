/*
 * Binds one yes/no-style safety-inspection question of a preventative maintenance record to a
 * selectable answer and keeps its validation state current. Initialize fills the answer list from
 * the record, selects the stored answer, registers the property with the base class's validables,
 * then subscribes to changes and runs a first validation. Each later change re-runs the injected
 * validator on a DTO built from the current selection, and Dispose detaches the handler and
 * removes the property again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Screens.PreventativeMaintenance;
using NorreRo.Common.Application;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.OBNEFEN.Screens.PreventativeMaintenance.ViewModel.Sections
{
    public class EquipmentSafetySectionViewModel:FocusableViewModel
    {
        private bool _isDisposed;



        /// <summary>
        /// Holds the chosen entry from AnswerItems, or null when nothing is chosen.
        /// </summary>
        public ViewModelPropertyEx<ChangeableOptionItem<string>> SafetyInspection {get;set;}

        private readonly IDataValidator<EquipmentSafetyDto> _validator;
        private PreventativeMaintenanceTranslations _translations;

        public ObservableCollection<ChangeableOptionItem<string>> AnswerItems { get; } =
            new ObservableCollection<ChangeableOptionItem<string>>();

        /// <summary>
        /// Throws ArgumentNullException when the validator or translations are null; the property
        /// is created as required and gets its label text from the same translations.
        /// </summary>
        public EquipmentSafetySectionViewModel(ILogger logger,
            PreventativeMaintenanceTranslations preventativeMaintenanceTranslations,
            IDataValidator<EquipmentSafetyDto> validator) : base(logger, preventativeMaintenanceTranslations)
        {
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _translations = preventativeMaintenanceTranslations ??
                            throw new ArgumentNullException(nameof(preventativeMaintenanceTranslations));
            SafetyInspection = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(SafetyInspection), _translations, ViewModelPropertyOptions.IsRequired);
        }

        /// <summary>
        /// Throws when the record is null; the value is assigned before SubscribeAfterChange, so
        /// that assignment does not reach the handler, and the explicit ValidateDataAsync call at
        /// the end supplies the initial result instead. A second call appends the answers again and
        /// attaches the handler a second time.
        /// </summary>
        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance,
            CancellationToken cancellationToken)
        {

            preventativeMaintenance = preventativeMaintenance ??
                                      throw new ArgumentNullException(nameof(preventativeMaintenance));

            IsCompleted = preventativeMaintenance.IsCompleted;
            foreach (var answers in preventativeMaintenance.AnswersItems)
            {
                // Each raw answer string becomes the option's Value, paired with its translated
                // text.
                AnswerItems.Add(new ChangeableOptionItem<string>(answers, _translations.GetChangeable(answers)));
            }
            // Matches by the stored answer string; if it is not among the answers, the selection
            // stays null and CreateDto later sends null.
            SafetyInspection.Value = AnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.EquipmentSafety.SafetyInspection);
            AddValidables(SafetyInspection);

            SubscribeAfterChange();
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);

        }

        private void SubscribeAfterChange()
        {
            SafetyInspection.AfterValueChange += AfterValueChange;
        }
        private void UnsubscribeAfterChange()
        {
            SafetyInspection.AfterValueChange -= AfterValueChange;
        }
        /// <summary>
        /// The event cannot await this handler, so validation runs without cancellation and its
        /// result reaches the UI only through RegisterValidatedResult.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
        }
        /// <summary>
        /// Validates a freshly built DTO, hands the whole result to the property, and returns
        /// whether it succeeded.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            var result = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);
            SafetyInspection.RegisterValidatedResult(result);
            return result.IsSuccess;
        }

        public EquipmentSafetyDto CreateDto()
        {
            // Sends the selected option's raw Value, not its translated text, or null when nothing
            // is selected.
            return new EquipmentSafetyDto()
            {
                SafetyInspection = SafetyInspection.Value?.Value,
            };
        }    




        /// <summary>
        /// The flag makes the unsubscribe and removal run once even if Dispose is called
        /// repeatedly, while base.Dispose is still called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    UnsubscribeAfterChange();
                    RemoveValidables(SafetyInspection);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

    }
}
