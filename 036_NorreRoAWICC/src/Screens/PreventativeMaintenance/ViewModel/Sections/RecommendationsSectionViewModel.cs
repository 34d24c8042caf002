/*
 * Backs the recommendations section of a preventative maintenance screen. It holds one bound
 * property per recommendation answer, plus a phase-out year and free-text comments, and fills them
 * from a PreventativeMaintenanceDto. Initialize must run first: it fills the option lists, selects
 * each stored answer by matching its string value, registers the properties as validables,
 * validates once, and only then attaches change handlers, so the initial assignments trigger no
 * per-field validation. Every later change rebuilds a RecommendationsDto through CreateDto, runs
 * the injected validator on it and hands the single result to every property. Dispose detaches the
 * handlers and validables that Initialize attached.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.Common.Application;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections
{
    /// <summary>
    /// Section view model whose validation state is recomputed as a whole rather than per field.
    /// </summary>
    public class RecommendationsSectionViewModel : FocusableViewModel
    {
        /// <summary>
        /// Guards Dispose so that unsubscribing and removing validables happen at most once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Checks the DTO built by CreateDto; its result drives the error state of every property.
        /// </summary>
        private readonly IDataValidator<RecommendationsDto> _validator;
        /// <summary>
        /// Supplies the display text for each option item built in Initialize.
        /// </summary>
        private PreventativeMaintenanceTranslations _translations;

        /// <summary>
        /// Selected from CareContractAnswerItems.
        /// </summary>
        public ViewModelPropertyEx<ChangeableOptionItem<string>> CareContract { get; set; }
        /// <summary>
        /// One option list shared by SystemUpgrade, TestSamples, SpareWearParts and
        /// SystemReplacement.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> YesNoAnswerItems { get; } = new();
        public ObservableCollection<ChangeableOptionItem<string>> CareContractAnswerItems { get; } = new();
        public ViewModelPropertyEx<ChangeableOptionItem<string>> SparePartKits { get; set; }
        public ObservableCollection<ChangeableOptionItem<string>> SparePartKitsAnswerItems { get; } = new();
        public ViewModelPropertyEx<ChangeableOptionItem<string>> UserTraining { get; set; }
        public ObservableCollection<ChangeableOptionItem<string>> UserTrainingAnswerItems { get; } = new();
        public ViewModelPropertyEx<ChangeableOptionItem<string>> SystemUpgrade { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> TestSamples { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> SpareWearParts { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> SystemReplacement { get; set; }
        /// <summary>
        /// Options for the PreventativeMaintenance property below.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> RecommendationsFrequencyAnswerItems { get; } = new();
        public ViewModelPropertyEx<ChangeableOptionItem<string>> PreventativeMaintenance { get; set; }
        /// <summary>
        /// Decimal property whose change event carries decimal? values, so it needs its own
        /// handler.
        /// </summary>
        public NumericViewModelPropertyEx<decimal> PhaseOutYear { get; }
        public ViewModelPropertyEx<string> Comments { get; }


        /// <summary>
        /// Each property is named through nameof after the matching RecommendationsDto member, so
        /// renaming a DTO member renames the property with it. All are created NotNullable, and a
        /// null translations or dataValidator throws before any property exists.
        /// </summary>
        public RecommendationsSectionViewModel(ILogger logger, PreventativeMaintenanceTranslations translations,
            IDataValidator<RecommendationsDto> dataValidator) : base(
            logger, translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            CareContract = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(RecommendationsDto.CareContract),
                translations,
                ViewModelPropertyOptions.NotNullable);
            SparePartKits = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(RecommendationsDto.SparePartKits),
                translations,
                ViewModelPropertyOptions.NotNullable);
            UserTraining = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(RecommendationsDto.UserTraining),
                translations,
                ViewModelPropertyOptions.NotNullable);
            SystemUpgrade = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(RecommendationsDto.SystemUpgrade),
                translations,
                ViewModelPropertyOptions.NotNullable);
            TestSamples = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(RecommendationsDto.TestSamples),
                translations,
                ViewModelPropertyOptions.NotNullable);
            SpareWearParts = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(RecommendationsDto.SpareWearParts),
                translations,
                ViewModelPropertyOptions.NotNullable);
            SystemReplacement = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(RecommendationsDto.SystemReplacement),
                translations,
                ViewModelPropertyOptions.NotNullable);
            PreventativeMaintenance = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(RecommendationsDto.PreventativeMaintenance),
                translations,
                ViewModelPropertyOptions.NotNullable);
            PhaseOutYear = new NumericViewModelPropertyEx<decimal>(
                nameof(RecommendationsDto.PhaseOutYear), translations,
                ViewModelPropertyOptions.NotNullable);

            Comments = new ViewModelPropertyEx<string>(
                nameof(RecommendationsDto.Comments), translations,
                ViewModelPropertyOptions.NotNullable);
        }

        /// <summary>
        /// Expected to run once per instance: a second call would append every option item again
        /// and attach each handler a second time.
        /// </summary>
        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance,
            CancellationToken cancellationToken)
        {
            preventativeMaintenance = preventativeMaintenance ?? throw new ArgumentNullException(nameof(preventativeMaintenance));

            // Copies the completion flag from the loaded record onto the base view model.
            IsCompleted = preventativeMaintenance.IsCompleted;

            // Each raw answer string becomes an option item that keeps the string as Value and
            // pairs it with its translated text.
            foreach (var item in preventativeMaintenance.YesNoAnswersItems)
            {
                this.YesNoAnswerItems.Add(new ChangeableOptionItem<string>(item, _translations.GetChangeable(item)));
            }

            foreach (var item in preventativeMaintenance.CareContractAnswers)
            {
                this.CareContractAnswerItems.Add(new ChangeableOptionItem<string>(item,
                    _translations.GetChangeable(item)));
            }

            foreach (var item in preventativeMaintenance.SparePartAnswers)
            {
                this.SparePartKitsAnswerItems.Add(new ChangeableOptionItem<string>(item,
                    _translations.GetChangeable(item)));
            }

            foreach (var item in preventativeMaintenance.UserTrainingAnswers)
            {
                this.UserTrainingAnswerItems.Add(new ChangeableOptionItem<string>(item,
                    _translations.GetChangeable(item)));
            }

            foreach (var item in preventativeMaintenance.RecommendationsFrequencyAnswerItems)
            {
                this.RecommendationsFrequencyAnswerItems.Add(new ChangeableOptionItem<string>(item,
                    _translations.GetChangeable(item)));
            }

            // Selection is by string equality against the option lists just built; a stored answer
            // that is null or not among the options leaves the property with no selection (null).
            this.CareContract.Value = this.CareContractAnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Recommendations.CareContract);
            this.SparePartKits.Value = this.SparePartKitsAnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Recommendations.SparePartKits);
            this.UserTraining.Value = this.UserTrainingAnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Recommendations.UserTraining);
            // The four yes/no recommendations all look up their answer in the same shared list.
            this.SystemUpgrade.Value = this.YesNoAnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Recommendations.SystemUpgrade);
            this.TestSamples.Value = this.YesNoAnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Recommendations.TestSamples);
            this.SpareWearParts.Value = this.YesNoAnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Recommendations.SpareWearParts);
            this.SystemReplacement.Value = this.YesNoAnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Recommendations.SystemReplacement);

            this.PreventativeMaintenance.Value = this.RecommendationsFrequencyAnswerItems.FirstOrDefault(d =>
                d.Value == preventativeMaintenance.Recommendations.PreventativeMaintenance);
            // These two values are copied directly, with no option lookup.
            this.PhaseOutYear.Value = preventativeMaintenance.Recommendations.PhaseOutYear;
            this.Comments.Value = preventativeMaintenance.Recommendations.Comments;

            // Registered before the first validation so the base view model tracks these
            // properties from the start.
            this.AddValidables(this.CareContract, this.SparePartKits, this.UserTraining, this.SystemUpgrade,
                this.TestSamples, this.SpareWearParts, this.SystemReplacement, this.PreventativeMaintenance,
                this.PhaseOutYear,
                this.Comments);

            // Validates the loaded state so errors show as soon as the section opens; because of
            // ConfigureAwait(false), the subscription below may run on a thread-pool thread.
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);
            // Subscribing last keeps the value assignments above from each starting a validation.
            SubscribeAfterChange();
        }

        /// <summary>
        /// The option properties and Comments bind to the AfterValueChange overload that matches
        /// their event argument type; PhaseOutYear uses the decimal? handler.
        /// </summary>
        private void SubscribeAfterChange()
        {
            this.CareContract.AfterValueChange += AfterValueChange;
            this.SparePartKits.AfterValueChange += AfterValueChange;
            this.UserTraining.AfterValueChange += AfterValueChange;
            this.SystemUpgrade.AfterValueChange += AfterValueChange;
            this.TestSamples.AfterValueChange += AfterValueChange;
            this.SpareWearParts.AfterValueChange += AfterValueChange;
            this.SystemReplacement.AfterValueChange += AfterValueChange;
            this.PreventativeMaintenance.AfterValueChange += AfterValueChange;
            this.Comments.AfterValueChange += AfterValueChange;
            this.PhaseOutYear.AfterValueChange += AfterDecimalValueChange;
        }


        /// <summary>
        /// Must detach exactly the handlers SubscribeAfterChange attached, or properties keep
        /// references to this instance after disposal.
        /// </summary>
        private void UnsubscribeAfterChange()
        {
            this.CareContract.AfterValueChange -= AfterValueChange;
            this.SparePartKits.AfterValueChange -= AfterValueChange;
            this.UserTraining.AfterValueChange -= AfterValueChange;
            this.SystemUpgrade.AfterValueChange -= AfterValueChange;
            this.TestSamples.AfterValueChange -= AfterValueChange;
            this.SpareWearParts.AfterValueChange -= AfterValueChange;
            this.SystemReplacement.AfterValueChange -= AfterValueChange;
            this.Comments.AfterValueChange -= AfterValueChange;
            this.PreventativeMaintenance.AfterValueChange -= AfterValueChange;
            this.PhaseOutYear.AfterValueChange -= AfterDecimalValueChange;
        }

        /// <summary>
        /// Async void event handler: the raiser does not wait, and every change starts a full
        /// re-validation with no cancellation token.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Overload chosen for the string-valued Comments property.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<string> e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Handler for PhaseOutYear, whose change event carries a nullable decimal.
        /// </summary>
        private async void AfterDecimalValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a snapshot DTO from the current values, validates it, and passes the same result
        /// object to every property; returns true only when the whole section passes.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            var validationResult = await _validator.ValidateAsync(CreateDto(),
                cancellationToken).ConfigureAwait(false);
            CareContract.RegisterValidatedResult(validationResult);
            SparePartKits.RegisterValidatedResult(validationResult);
            UserTraining.RegisterValidatedResult(validationResult);
            SystemUpgrade.RegisterValidatedResult(validationResult);
            TestSamples.RegisterValidatedResult(validationResult);
            SpareWearParts.RegisterValidatedResult(validationResult);
            SystemReplacement.RegisterValidatedResult(validationResult);
            Comments.RegisterValidatedResult(validationResult);
            PhaseOutYear.RegisterValidatedResult(validationResult);
            PreventativeMaintenance.RegisterValidatedResult(validationResult);
            return validationResult.IsSuccess;
        }

        /// <summary>
        /// Option properties unwrap to their underlying answer string, so an unselected property
        /// yields null in the DTO; Comments and PhaseOutYear are copied unchanged.
        /// </summary>
        public RecommendationsDto CreateDto()
        {
            var dto = new RecommendationsDto()
            {
                CareContract = this.CareContract.Value?.Value,
                SparePartKits = this.SparePartKits.Value?.Value,
                UserTraining = this.UserTraining.Value?.Value,
                SystemUpgrade = this.SystemUpgrade.Value?.Value,
                TestSamples = this.TestSamples.Value?.Value,
                SpareWearParts = this.SpareWearParts.Value?.Value,
                SystemReplacement = this.SystemReplacement.Value?.Value,
                PreventativeMaintenance = this.PreventativeMaintenance.Value?.Value,
                Comments = this.Comments.Value,
                PhaseOutYear = this.PhaseOutYear.Value
            };
            return dto;
        }

        /// <summary>
        /// Managed cleanup runs only when disposing is true, yet _isDisposed is set either way, so
        /// a finalizer-path call followed by Dispose() would skip unsubscribing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Handlers are removed before the validables so that nothing re-validates
                    // while the properties are being detached.
                    UnsubscribeAfterChange();
                    this.RemoveValidables(this.CareContract, this.SparePartKits, this.UserTraining, this.SystemUpgrade,
                        this.TestSamples, this.SpareWearParts, this.SystemReplacement, this.PreventativeMaintenance ,this.PhaseOutYear,
                        this.Comments);
                }

                _isDisposed = true;
            }

            // The base class is disposed on every call, including repeated ones, because this line
            // sits outside the _isDisposed guard.
            base.Dispose(disposing);
        }
    }
}
