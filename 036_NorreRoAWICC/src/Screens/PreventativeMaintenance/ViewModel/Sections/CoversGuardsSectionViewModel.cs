/*
 * Holds the covers-and-guards part of a preventative maintenance form: five answer selections and
 * a free-text comment, each wrapped in a validatable property. Initialize fills the shared answer
 * list from the maintenance DTO, picks each selection by matching its stored string, registers the
 * properties for validation, attaches change handlers and runs a first validation. After that,
 * each value change re-runs validation: CreateDto snapshots the current values, the injected
 * validator checks them, and the result is handed back to every property. Dispose detaches the
 * handlers and validables.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections
{
    public class CoversGuardsSectionViewModel : FocusableViewModel
    {
        /// <summary>
        /// Guards the disposing cleanup so it runs at most once.
        /// </summary>
        private bool _isDisposed;
        private readonly IDataValidator<CoversGuardsDto> _validator;
        private PreventativeMaintenanceTranslations _translations;
        public ViewModelPropertyEx<ChangeableOptionItem<string>> SafetyGuards { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> MoveableGuards { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> GuardingMountingHardware { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Interlocks { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> GasStruts { get; set; }
        public ViewModelPropertyEx<string> Comments { get; set; }
        /// <summary>
        /// Option list shared by all five selection properties; Initialize adds one item per answer
        /// string, paired with its translated text.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> AnswerItems { get; } = new ObservableCollection<ChangeableOptionItem<string>>();
        public CoversGuardsSectionViewModel(ILogger logger,
            PreventativeMaintenanceTranslations translations,
            IDataValidator<CoversGuardsDto> validator) : base(logger, translations)
        {
            // Both null checks throw before any property is built, so a half-constructed object is
            // never left behind.
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            GasStruts = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(GasStruts), _translations, ViewModelPropertyOptions.ValidateOnlyOnAfterChange);
            Interlocks = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Interlocks), _translations, ViewModelPropertyOptions.ValidateOnlyOnAfterChange);
            GuardingMountingHardware = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(GuardingMountingHardware), _translations, ViewModelPropertyOptions.ValidateOnlyOnAfterChange);
            MoveableGuards = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(MoveableGuards), _translations, ViewModelPropertyOptions.ValidateOnlyOnAfterChange);
            SafetyGuards = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(SafetyGuards), _translations, ViewModelPropertyOptions.ValidateOnlyOnAfterChange);
            Comments = new ViewModelPropertyEx<string>(nameof(Comments), _translations, ViewModelPropertyOptions.ValidateOnlyOnAfterChange);
        }
        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance, CancellationToken cancellationToken)
        {
            // Fails fast on a null DTO before IsCompleted or the answer list is touched.
            preventativeMaintenance = preventativeMaintenance ?? throw new ArgumentNullException(nameof(preventativeMaintenance));
            IsCompleted = preventativeMaintenance.IsCompleted;
            // Must run before the lookups below, which search this list.
            foreach (var item in preventativeMaintenance.AnswersItems)
            {
                AnswerItems.Add(new ChangeableOptionItem<string>(item, _translations.GetChangeable(item)));
            }
            // Matching is by string equality on Value; if the stored answer matches no item,
            // FirstOrDefault yields null and the selection starts empty.
            SafetyGuards.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.CoversGuards.SafetyGuards);
            MoveableGuards.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.CoversGuards.MoveableGuards);
            GuardingMountingHardware.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.CoversGuards.GuardingMountingHardware);
            Interlocks.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.CoversGuards.Interlocks);
            GasStruts.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.CoversGuards.GasStruts);
            Comments.Value = preventativeMaintenance.CoversGuards.Comments;
            // Values are assigned before the handlers are attached, so the assignments above fire
            // no change-driven validation; one explicit validation follows instead.
            AddValidables(SafetyGuards, MoveableGuards, GuardingMountingHardware, Interlocks, GasStruts, Comments);
            SubscribeAfterChange();
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);
        }
        private void SubscribeAfterChange()
        {
            SafetyGuards.AfterValueChange += AfterValueChange;
            MoveableGuards.AfterValueChange += AfterValueChange;
            GuardingMountingHardware.AfterValueChange += AfterValueChange;
            Interlocks.AfterValueChange += AfterValueChange;
            GasStruts.AfterValueChange += AfterValueChange;
            Comments.AfterValueChange += AfterValueChange;
        }
        /// <summary>
        /// Handler for the string Comments property; being async void, the raiser does not wait for
        /// validation, which runs without a cancellation token.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<string> e)
        {
            await ValidateDataAsync(default).ConfigureAwait(false);
        }
        private void UnsubscribeAfterChange()
        {
            SafetyGuards.AfterValueChange -= AfterValueChange;
            MoveableGuards.AfterValueChange -= AfterValueChange;
            GuardingMountingHardware.AfterValueChange -= AfterValueChange;
            Interlocks.AfterValueChange -= AfterValueChange;
            GasStruts.AfterValueChange -= AfterValueChange;
            Comments.AfterValueChange -= AfterValueChange;
        }
        /// <summary>
        /// Overload for the five selection properties; the compiler picks it or the string overload
        /// by each event's argument type when subscribing.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync(default).ConfigureAwait(false);
        }
        /// <summary>
        /// Validates the whole section as one DTO and hands the same result to each of the six
        /// properties; the returned flag is the overall success, not any single property's.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            // CreateDto reads the current values, so the result reflects whatever the user has
            // selected at this moment.
            var res = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);
            SafetyGuards.RegisterValidatedResult(res);
            MoveableGuards.RegisterValidatedResult(res);
            GuardingMountingHardware.RegisterValidatedResult(res);
            Interlocks.RegisterValidatedResult(res);
            GasStruts.RegisterValidatedResult(res);
            Comments.RegisterValidatedResult(res);
            return res.IsSuccess;
        }
        /// <summary>
        /// An empty selection maps to a null string through the null-conditional access, so the DTO
        /// never throws on unanswered items.
        /// </summary>
        public CoversGuardsDto CreateDto()
        {
            return new CoversGuardsDto
            {
                Comments = (string)Comments,
                MoveableGuards = MoveableGuards.Value?.Value,
                GuardingMountingHardware = GuardingMountingHardware.Value?.Value,
                Interlocks = Interlocks.Value?.Value,
                GasStruts = GasStruts.Value?.Value,
                SafetyGuards = SafetyGuards.Value?.Value
            };
        }
        /// <summary>
        /// Unsubscribing and removing validables happen only on the disposing path; base.Dispose is
        /// still called on every invocation, even after the first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    UnsubscribeAfterChange();
                    RemoveValidables(SafetyGuards, MoveableGuards, GuardingMountingHardware, Interlocks, GasStruts, Comments);
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
