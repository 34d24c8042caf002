/*
 * Loads the product-handling answers of a preventative maintenance record into editable
 * properties, keeps them validated while they are edited, and turns them back into a
 * ProductHandlingDto. Initialize fills the shared AnswerItems list from the record's answer
 * strings and selects the matching item for each of twelve option properties. It then copies the
 * comment, registers all thirteen properties as validables, attaches change handlers and runs a
 * first validation. Each later change runs ValidateDataAsync again, which sends CreateDto's
 * snapshot to the injected validator and passes the result to every property. Dispose detaches the
 * handlers and removes the validables again.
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
using NorreRo.Common.Application;
using NorreRo.CommonUi;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections
{
    public class ProductHandlingSectionViewModel : FocusableViewModel
    {
        /// <summary>
        /// Lets Dispose run its cleanup once, however many times it is called.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Checks the DTO built by CreateDto; its result is registered on each property after every
        /// validation.
        /// </summary>
        private readonly IDataValidator<ProductHandlingDto> _validator;

        /// <summary>
        /// Kept after construction so Initialize can turn each answer string into a translated
        /// label.
        /// </summary>
        private PreventativeMaintenanceTranslations _translations;

        /// <summary>
        /// Each option property's Value is one of the AnswerItems entries, or null when the
        /// record's stored answer has no match.
        /// </summary>
        public ViewModelPropertyEx<ChangeableOptionItem<string>> ToothBelt { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Motor { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> InfeedTransition { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> OutfeedTransition { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Sprockets { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Bearings { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Rollers { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> ConveyorBelts { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> GlidingPlate { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> TransferPlates { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> GuideRails { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Encoder { get; set; }
        /// <summary>
        /// Free-text field; unlike the option properties it has only a getter, so it is set once in
        /// the constructor.
        /// </summary>
        public ViewModelPropertyEx<string> Comments { get; }

        /// <summary>
        /// Filled only by Initialize, one entry per answer string, in the record's order;
        /// Initialize never clears it, so a second call appends the same answers again.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> AnswerItems { get; } =
            new ObservableCollection<ChangeableOptionItem<string>>();

        /// <summary>
        /// Only creates the named properties; none of them has a value, a validable registration or
        /// a change handler until Initialize runs.
        /// </summary>
        public ProductHandlingSectionViewModel(ILogger logger,
            PreventativeMaintenanceTranslations translations,
            IDataValidator<ProductHandlingDto> validator) : base(logger, translations)
        {
            // A null validator or translations throws here instead of failing later in validation
            // or in Initialize.
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));

            ToothBelt = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(ToothBelt), translations);

            InfeedTransition = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(InfeedTransition), translations);
            OutfeedTransition = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(OutfeedTransition), translations);

            Motor = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(Motor), translations);

            Sprockets = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(Sprockets), translations);
            Bearings = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(Bearings), translations);
            Rollers = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(Rollers), translations);

            ConveyorBelts = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(ConveyorBelts), translations);

            GlidingPlate = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(GlidingPlate), translations);

            TransferPlates = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(TransferPlates), translations);

            Encoder = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(Encoder), translations);

            GuideRails = new ViewModelPropertyEx<ChangeableOptionItem<string>>(
                nameof(GuideRails), translations);

            Comments = new ViewModelPropertyEx<string>(
                nameof(Comments), translations);
        }

        /// <summary>
        /// Must run before the section is edited, because it sets the values, registers validation
        /// and attaches the handlers in that order. A second call would attach each handler a
        /// second time.
        /// </summary>
        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance,
            CancellationToken cancellationToken)
        {
            // Only the record itself is null-checked; a null AnswersItems or ProductHandling would
            // throw in the loop or the lookups below.
            if (preventativeMaintenance == null) throw new ArgumentNullException(nameof(preventativeMaintenance));

            IsCompleted = preventativeMaintenance.IsCompleted;

            foreach (var item in preventativeMaintenance.AnswersItems)
            {
                // Pairs the raw answer string, which is what goes back into the DTO, with its
                // translated display text.
                AnswerItems.Add(new ChangeableOptionItem<string>(item, _translations.GetChangeable(item)));
            }

            // Matches by plain string equality on the stored answer. The first equal entry wins
            // when answers repeat. A stored null matches nothing unless the list holds a null. A
            // stored answer missing from the list leaves the property null, and CreateDto then
            // writes null back.
            ToothBelt.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.ToothBelt);
            Motor.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.Motor);
            Sprockets.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.Sprockets);
            Bearings.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.Bearings);
            Rollers.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.Rollers);
            ConveyorBelts.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.ConveyorBelts);
            GlidingPlate.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.GlidingPlate);
            TransferPlates.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.TransferPlates);
            Encoder.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.Encoder);
            GuideRails.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.GuideRails);
            InfeedTransition.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.InfeedTransition);
            OutfeedTransition.Value =
                AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.ProductHandling.OutfeedTransition);
            // Copied as-is, with no lookup, since comments are free text.
            Comments.Value =  preventativeMaintenance.ProductHandling.Comments;

            // Registered only after the values are set, so validation starts from the loaded data.
            AddValidables(ToothBelt, Motor, InfeedTransition, OutfeedTransition, Sprockets, Bearings, Rollers, ConveyorBelts,
                GlidingPlate, TransferPlates, Encoder,
                GuideRails, Comments);

            // Attached after the loaded values are assigned, so those assignments do not each
            // start a validation; one explicit run follows instead.
            SubscribeAfterChange();

            // Shows the validation state of the loaded data at once, without waiting for a first
            // edit.
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);
        }

        #region Subscribe / Unsubscribe

        /// <summary>
        /// Covers all thirteen properties and must stay in step with UnsubscribeAfterChange, or a
        /// property's handler stays attached after Dispose.
        /// </summary>
        private void SubscribeAfterChange()
        {
            ToothBelt.AfterValueChange += AfterValueChange;
            InfeedTransition.AfterValueChange += AfterValueChange;
            OutfeedTransition.AfterValueChange += AfterValueChange;
            Motor.AfterValueChange += AfterValueChange;
            Sprockets.AfterValueChange += AfterValueChange;
            Bearings.AfterValueChange += AfterValueChange;
            Rollers.AfterValueChange += AfterValueChange;
            ConveyorBelts.AfterValueChange += AfterValueChange;
            GlidingPlate.AfterValueChange += AfterValueChange;
            TransferPlates.AfterValueChange += AfterValueChange;
            Encoder.AfterValueChange += AfterValueChange;
            GuideRails.AfterValueChange += AfterValueChange;
            Comments.AfterValueChange += AfterValueChange;
        }

        private void UnsubscribeAfterChange()
        {
            ToothBelt.AfterValueChange -= AfterValueChange;
            InfeedTransition.AfterValueChange -= AfterValueChange;
            OutfeedTransition.AfterValueChange -= AfterValueChange;
            Motor.AfterValueChange -= AfterValueChange;
            Sprockets.AfterValueChange -= AfterValueChange;
            Bearings.AfterValueChange -= AfterValueChange;
            Rollers.AfterValueChange -= AfterValueChange;
            ConveyorBelts.AfterValueChange -= AfterValueChange;
            GlidingPlate.AfterValueChange -= AfterValueChange;
            TransferPlates.AfterValueChange -= AfterValueChange;
            Encoder.AfterValueChange -= AfterValueChange;
            GuideRails.AfterValueChange -= AfterValueChange;
            Comments.AfterValueChange -= AfterValueChange;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The two overloads differ only in their event-args type, so the same method group binds
        /// to the string event of Comments and to the option events. Being async void, each
        /// validation is started and not awaited by the property that raised it.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<string> e)
        {
            await ValidateDataAsync().ConfigureAwait(false);
        }

        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync().ConfigureAwait(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets its result by validating a fresh snapshot from CreateDto, so it always reflects the
        /// current values, not a cached DTO. Every property receives the same result object and
        /// picks out its own errors; the return value is the overall success flag.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            var validationResult =
                await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);

            Bearings.RegisterValidatedResult(validationResult);
            Comments.RegisterValidatedResult(validationResult);
            ConveyorBelts.RegisterValidatedResult(validationResult);
            Encoder.RegisterValidatedResult(validationResult);
            GlidingPlate.RegisterValidatedResult(validationResult);
            GuideRails.RegisterValidatedResult(validationResult);
            Motor.RegisterValidatedResult(validationResult);
            ToothBelt.RegisterValidatedResult(validationResult);
            InfeedTransition.RegisterValidatedResult(validationResult);
            OutfeedTransition.RegisterValidatedResult(validationResult);
            Rollers.RegisterValidatedResult(validationResult);
            Sprockets.RegisterValidatedResult(validationResult);
            TransferPlates.RegisterValidatedResult(validationResult);
            Comments.RegisterValidatedResult(validationResult);

            return validationResult.IsSuccess;
        }

        /// <summary>
        /// A property with no selected item becomes a null answer through the null-conditional
        /// access. For example, if Motor.Value is null, Motor in the DTO is null while the other
        /// fields keep their selections.
        /// </summary>
        public ProductHandlingDto CreateDto()
        {
            return new ProductHandlingDto
            {
                Bearings = Bearings.Value?.Value,
                Comments = Comments.Value,
                ConveyorBelts = ConveyorBelts.Value?.Value,
                Encoder = Encoder.Value?.Value,
                GlidingPlate = GlidingPlate.Value?.Value,
                GuideRails = GuideRails.Value?.Value,
                Motor = Motor.Value?.Value,
                Rollers = Rollers.Value?.Value,
                Sprockets = Sprockets.Value?.Value,
                ToothBelt = ToothBelt.Value?.Value,
                TransferPlates = TransferPlates.Value?.Value,
                InfeedTransition = InfeedTransition.Value?.Value,
                OutfeedTransition = OutfeedTransition.Value?.Value
            };
        }

        #endregion

        /// <summary>
        /// Managed cleanup runs only when disposing is true and only once. base.Dispose is still
        /// called on every call, so the base class guards its own repeat calls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    UnsubscribeAfterChange();

                    // Mirrors the AddValidables call in Initialize, so the base class stops
                    // tracking these properties.
                    RemoveValidables(ToothBelt, InfeedTransition, OutfeedTransition, Motor, Sprockets, Bearings, Rollers, ConveyorBelts, 
                        GlidingPlate, TransferPlates, Encoder,
                        GuideRails, Comments);
                }

                // Set even when disposing is false, so a later Dispose(true) skips the unsubscribe
                // and removal steps.
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
