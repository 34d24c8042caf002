/*
 * Drives the pneumatics section of a preventative maintenance record: four questions answered by
 * choosing from a shared answer list, plus a free-text comment. Initialize builds the answer
 * options, selects each stored answer by its raw string, copies the comment, and registers all
 * five properties as validables before subscribing to their change events and validating once.
 * Every later edit of any of the five re-runs the injected validator on a DTO built from all
 * current values and hands the same result to each property. Dispose undoes the subscriptions and
 * validable registration once.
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
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.OBNEFEN.Screens.PreventativeMaintenance.ViewModel.Sections
{
    public class PneumaticsSectionViewModel : FocusableViewModel
    {
        private bool _isDisposed;

        /// <summary>
        /// Free text and created as required, unlike the four option properties, which pick from
        /// AnswerItems.
        /// </summary>
        public ViewModelPropertyEx<string> Comments { get; }


        public ViewModelPropertyEx<ChangeableOptionItem<string>> AirSupplySystem { get; set; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> MaintenanceUnit { get; set; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> HosesConnectors { get; set; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> PressureMonitoring { get; set; }
        /// <summary>
        /// Shared by all four option properties, so each one selects from the same entries.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> AnswerItems { get; } =
            new ObservableCollection<ChangeableOptionItem<string>>();


        private readonly IDataValidator<PneumaticsDto> _validator;
        private PreventativeMaintenanceTranslations _translations;

        /// <summary>
        /// Null validator or translations throw ArgumentNullException; every property is created as
        /// required with the same translations.
        /// </summary>
        public PneumaticsSectionViewModel(ILogger logger,
            PreventativeMaintenanceTranslations translations,
            IDataValidator<PneumaticsDto> validator) : base(logger, translations)
        {
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            AirSupplySystem = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(AirSupplySystem), _translations, ViewModelPropertyOptions.IsRequired);
            MaintenanceUnit = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(MaintenanceUnit), _translations, ViewModelPropertyOptions.IsRequired);
            HosesConnectors = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(HosesConnectors), _translations, ViewModelPropertyOptions.IsRequired);
            PressureMonitoring = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(PressureMonitoring), _translations, ViewModelPropertyOptions.IsRequired);
            Comments = new ViewModelPropertyEx<string>(nameof(Comments), _translations, ViewModelPropertyOptions.IsRequired);


        }

        /// <summary>
        /// Throws on a null record. Values are set before the handlers are attached, so none of
        /// these five assignments triggers validation; the single awaited ValidateDataAsync call at
        /// the end produces the first result. Calling it again appends a second copy of the answers
        /// and attaches the handlers twice.
        /// </summary>
        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance, CancellationToken cancellationToken)
        {
            preventativeMaintenance = preventativeMaintenance ??
                                      throw new ArgumentNullException(nameof(preventativeMaintenance));

            IsCompleted = preventativeMaintenance.IsCompleted;
            foreach (var answers in preventativeMaintenance.AnswersItems)
            {
                AnswerItems.Add(new ChangeableOptionItem<string>(answers, _translations.GetChangeable(answers)));
            }
            // Each lookup compares the stored string with the option's raw Value; a stored answer
            // not in AnswersItems leaves that property null.
            PressureMonitoring.Value =  AnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Pneumatics.PressureMonitoring);
            HosesConnectors.Value =  AnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Pneumatics.HosesConnectors);
            MaintenanceUnit.Value =  AnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Pneumatics.MaintenanceUnit);
            AirSupplySystem.Value =  AnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Pneumatics.AirSupplySystem);
            // Copied as is, with no lookup, since the comment is not chosen from the answer list.
            Comments.Value = preventativeMaintenance.Pneumatics.Comments;

            AddValidables(AirSupplySystem, MaintenanceUnit, HosesConnectors, PressureMonitoring, Comments);

            SubscribeAfterChange();
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Both handler overloads share one name; the compiler picks the one matching each event's
        /// argument type, string for Comments and the option type for the other four.
        /// </summary>
        private void SubscribeAfterChange()
        {
            PressureMonitoring.AfterValueChange += AfterValueChange;
            HosesConnectors.AfterValueChange += AfterValueChange;
            MaintenanceUnit.AfterValueChange += AfterValueChange;
            AirSupplySystem.AfterValueChange += AfterValueChange;
            Comments.AfterValueChange += AfterValueChange;
        }
        private void UnsubscribeAfterChange()
        {
            PressureMonitoring.AfterValueChange -= AfterValueChange;
            HosesConnectors.AfterValueChange -= AfterValueChange;
            MaintenanceUnit.AfterValueChange -= AfterValueChange;
            AirSupplySystem.AfterValueChange -= AfterValueChange;
            Comments.AfterValueChange -= AfterValueChange;
        }
        /// <summary>
        /// Runs for the four option properties; validation is not cancellable and cannot be awaited
        /// by the event source.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
        }
        /// <summary>
        /// Runs for Comments and revalidates the whole section, not only the comment.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<string> e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// One validator call covers all fields, so editing one field also refreshes the validation
        /// state shown on the other four; for example, after choosing an air supply answer the
        /// comment's result is registered again too.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            var result = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);
            PressureMonitoring.RegisterValidatedResult(result);
            HosesConnectors.RegisterValidatedResult(result);
            MaintenanceUnit.RegisterValidatedResult(result);
            AirSupplySystem.RegisterValidatedResult(result);
            Comments.RegisterValidatedResult(result);
            return result.IsSuccess;
        }

        /// <summary>
        /// Option properties send their raw Value or null when nothing is selected; Comments is
        /// sent as typed.
        /// </summary>
        public PneumaticsDto CreateDto()
        {
            return new  PneumaticsDto
            {
                AirSupplySystem = AirSupplySystem.Value?.Value,
                Comments = Comments.Value, HosesConnectors = HosesConnectors.Value?.Value,
                MaintenanceUnit = MaintenanceUnit.Value?.Value, PressureMonitoring = PressureMonitoring.Value?.Value
            };
        }

        /// <summary>
        /// The flag keeps the unsubscribe and validable removal to the first call, and the list
        /// passed to RemoveValidables matches the one given to AddValidables in Initialize;
        /// base.Dispose is called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    UnsubscribeAfterChange();
                    RemoveValidables(AirSupplySystem, MaintenanceUnit, HosesConnectors, PressureMonitoring, Comments);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
