/*
 * Backs one section of a preventative maintenance form: seven answer pickers that share one option
 * list, plus a free-text comment. Initialize fills the option list from the maintenance DTO, picks
 * each selection by matching its stored string, registers the eight properties for validation,
 * subscribes to their change events and then validates once. After that, each value change runs
 * ValidateDataAsync again. It builds an ElectricalSystemDto through CreateDto, passes it to the
 * injected validator and hands the same result to every property. Dispose undoes the subscriptions
 * and the validation registration that Initialize set up.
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
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections
{
    public class ElectricalSystemSectionViewModel : FocusableViewModel
    {
        #region Members

        /// <summary>
        /// Set on the first Dispose call, so the unsubscribe and RemoveValidables steps run at most
        /// once.
        /// </summary>
        private bool _isDisposed;
        private readonly IDataValidator<ElectricalSystemDto> _validator;
        /// <summary>
        /// Kept after construction because Initialize uses it to build the displayed label of each
        /// answer option.
        /// </summary>
        private PreventativeMaintenanceTranslations _translations;

        #endregion

        #region Properties

        public ViewModelPropertyEx<ChangeableOptionItem<string>> ElectricalCabinet { get; set; }
        
        public ViewModelPropertyEx<ChangeableOptionItem<string>> TerminalHMI { get; set; }
        
        public ViewModelPropertyEx<ChangeableOptionItem<string>> ElectricalComponents { get; set; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> Earthing { get; set; }
        
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Labels { get; set; }
        
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Cables { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> AirConditioner { get; set; }
        
        public ViewModelPropertyEx<string> Comments { get; set; }

        /// <summary>
        /// One list feeds all seven pickers. Only Initialize fills it, and it appends without
        /// clearing first.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> AnswerItems { get; } = new ObservableCollection<ChangeableOptionItem<string>>();

        #endregion

        #region Construction/Disposal

        public ElectricalSystemSectionViewModel(ILogger logger, PreventativeMaintenanceTranslations translations,
            IDataValidator<ElectricalSystemDto> validator) : base(logger, translations)
        {
            // Both dependencies are checked here, so later methods use them without null checks.
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));

            ElectricalCabinet = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(ElectricalCabinet), _translations);
            TerminalHMI = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(TerminalHMI), _translations);
            ElectricalComponents = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(ElectricalComponents), _translations);
            Earthing = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Earthing), _translations);
            Labels = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Labels), _translations);
            AirConditioner = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(AirConditioner), _translations);
            Cables = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Cables), _translations);
            Comments = new ViewModelPropertyEx<string>(nameof(Comments), _translations);
        }

        #endregion

        #region Methods

        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance, CancellationToken cancellationToken)
        {
            // Throws before any state is touched, so a null argument leaves the section unchanged.
            preventativeMaintenance = preventativeMaintenance ?? throw new ArgumentNullException(nameof(preventativeMaintenance));
            
            IsCompleted = preventativeMaintenance.IsCompleted;

            foreach (var answer in preventativeMaintenance.AnswersItems)
            {
                // Each answer string becomes an option whose Value is the raw string and whose
                // label comes from the translations.
                AnswerItems.Add(new ChangeableOptionItem<string>(answer, _translations.GetChangeable(answer)));
            }
            // Matching is by exact string value. If the stored answer is not among the options,
            // FirstOrDefault yields null and the picker shows no selection. For example, with
            // options "A" and "B" and a stored "C", ElectricalCabinet.Value becomes null.
            ElectricalCabinet.Value = AnswerItems.FirstOrDefault( d => d.Value == preventativeMaintenance.ElectricalSystem.ElectricalCabinet);
            TerminalHMI.Value = AnswerItems.FirstOrDefault( d => d.Value == preventativeMaintenance.ElectricalSystem.TerminalHMI);
            ElectricalComponents.Value = AnswerItems.FirstOrDefault( d => d.Value == preventativeMaintenance.ElectricalSystem.ElectricalComponents);
            Earthing.Value = AnswerItems.FirstOrDefault( d => d.Value == preventativeMaintenance.ElectricalSystem.Earthing);
            Labels.Value = AnswerItems.FirstOrDefault( d => d.Value == preventativeMaintenance.ElectricalSystem.Labels);
            Cables.Value = AnswerItems.FirstOrDefault( d => d.Value == preventativeMaintenance.ElectricalSystem.Cables);
            AirConditioner.Value = AnswerItems.FirstOrDefault( d => d.Value == preventativeMaintenance.ElectricalSystem.AirConditioner);
            Comments.Value = preventativeMaintenance.ElectricalSystem.Comments;

            // The values are assigned before SubscribeAfterChange, so the seven assignments above
            // do not each start a validation. The single call at the end covers them instead.
            AddValidables(ElectricalCabinet, TerminalHMI, ElectricalComponents, Earthing, Labels, Cables, AirConditioner, Comments);
            SubscribeAfterChange();
            
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);
        }

        #endregion

        #region Validation

        /// <summary>
        /// Must list the same eight properties as UnsubscribeAfterChange, or a handler stays
        /// attached after Dispose.
        /// </summary>
        private void SubscribeAfterChange()
        {
            ElectricalCabinet.AfterValueChange += AfterValueChange;
            TerminalHMI.AfterValueChange += AfterValueChange;
            ElectricalComponents.AfterValueChange += AfterValueChange;
            Earthing.AfterValueChange += AfterValueChange;
            Labels.AfterValueChange += AfterValueChange;
            Cables.AfterValueChange += AfterValueChange;
            AirConditioner.AfterValueChange += AfterValueChange;
            Comments.AfterValueChange += AfterValueChange;
        }

        private void UnsubscribeAfterChange()
        {
            ElectricalCabinet.AfterValueChange -= AfterValueChange;
            TerminalHMI.AfterValueChange -= AfterValueChange;
            ElectricalComponents.AfterValueChange -= AfterValueChange;
            Earthing.AfterValueChange -= AfterValueChange;
            Labels.AfterValueChange -= AfterValueChange;
            Cables.AfterValueChange -= AfterValueChange;
            AirConditioner.AfterValueChange -= AfterValueChange;
            Comments.AfterValueChange -= AfterValueChange;
        }

        /// <summary>
        /// This overload exists because the seven picker properties raise event args typed on
        /// ChangeableOptionItem&lt;string&gt;, while Comments raises string args. Both overloads
        /// ignore the sender and args and revalidate the whole section with no cancellation.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
        }

        /// <summary>
        /// Handles changes to Comments only, the one property typed on plain string.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<string> e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Always validates the full DTO, not just the changed field. Each property receives the
        /// whole result and takes from it what it registers. Returns true only when the validator
        /// reports success.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            // CreateDto reads the current selections at call time, so overlapping validations from
            // quick edits each see the values present when they started.
            var result = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);
            ElectricalCabinet.RegisterValidatedResult(result);
            TerminalHMI.RegisterValidatedResult(result);
            ElectricalComponents.RegisterValidatedResult(result);
            Earthing.RegisterValidatedResult(result);
            Labels.RegisterValidatedResult(result);
            Cables.RegisterValidatedResult(result);
            AirConditioner.RegisterValidatedResult(result);
            Comments.RegisterValidatedResult(result);
            return result.IsSuccess;
        }
        
        #endregion

        /// <summary>
        /// Turns each selected option back into its raw string. A picker with no selection
        /// contributes null through the ?. operator.
        /// </summary>
        public ElectricalSystemDto CreateDto()
        {
            return new ElectricalSystemDto()
            {
                Comments = Comments,
                AirConditioner = AirConditioner.Value?.Value,
                Cables = Cables.Value?.Value,
                Earthing = Earthing.Value?.Value,
                ElectricalCabinet = ElectricalCabinet.Value?.Value,
                ElectricalComponents = ElectricalComponents.Value?.Value,
                Labels = Labels.Value?.Value,
                TerminalHMI = TerminalHMI.Value?.Value
            };
        }
        
        /// <summary>
        /// Managed cleanup runs only when disposing is true. The base Dispose is called on every
        /// call, even after the first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    UnsubscribeAfterChange();
                    // Mirrors the AddValidables call in Initialize with the same eight properties.
                    RemoveValidables(ElectricalCabinet, TerminalHMI, ElectricalComponents, Earthing, Labels, Cables, AirConditioner, Comments);
                }
                
                _isDisposed = true;
            }
            
            base.Dispose(disposing);
        }
    }
}
