/*
 * Holds the safety part of a preventative maintenance record as three answer selections and a
 * free-text comment, keeps their validation state current, and builds a SafetyDto from them.
 * Initialize must run first. It fills the shared answer options and maps the stored answer strings
 * onto them. It then registers the four properties as validables, validates once, and only then
 * subscribes to value changes. From then on, every edit reruns the validator over a freshly built
 * DTO and passes the single result to all four properties. Dispose detaches those handlers and
 * validables.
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
    public class SafetySectionViewModel : FocusableViewModel
    {
        private PreventativeMaintenanceTranslations             _translations;
		private bool                                            _isDisposed   = false;
		private readonly IDataValidator<SafetyDto>              _validator;

        #region Properties
		
        /// <summary>
        /// Shared by all three selection properties and filled only in Initialize, where each
        /// answer string is paired with its translated text; Initialize never clears it, so a
        /// second call appends the options again.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>>          AnswerItems     { get; } = new ObservableCollection<ChangeableOptionItem<string>>();
        
        public ViewModelPropertyEx<ChangeableOptionItem<string>> EmergencyStop     { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Controls          { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Interlocks        { get; set; }
        public ViewModelPropertyEx<string>                       Comments          { get; }

        #endregion
        
        #region Constructor
        
        public SafetySectionViewModel(ILogger logger, PreventativeMaintenanceTranslations translations, IDataValidator<SafetyDto> dataValidator) : base(logger, translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validator    = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));

            EmergencyStop = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(EmergencyStop), _translations);
            Controls = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Controls), _translations);
            Interlocks = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Interlocks), _translations);
            Comments = new ViewModelPropertyEx<string>(nameof(Comments), _translations);
        }
        
        #endregion
        
        #region Methods

		/// <summary>
		/// Must run before the section is used: the selection properties stay null until the stored
		/// answers are mapped here.
		/// </summary>
		public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance, CancellationToken cancellationToken)
		{
			if (preventativeMaintenance == null) throw new ArgumentNullException(nameof(preventativeMaintenance));
            
            IsCompleted = preventativeMaintenance.IsCompleted;
            
            foreach (var answer in preventativeMaintenance.AnswersItems)
            {
                AnswerItems.Add(new ChangeableOptionItem<string>(answer, _translations.GetChangeable(answer)));
            }
            
            // FirstOrDefault leaves the selection null when the stored answer matches no option,
            // e.g. stored "C" against options "A" and "B".
            EmergencyStop.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.Safety.EmergencyStop);
            Controls.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.Safety.Controls);
            Interlocks.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.Safety.Interlocks);
            Comments.Value = preventativeMaintenance.Safety.Comments;
            
            AddValidables(EmergencyStop, Controls, Interlocks, Comments);
            
            // Validation runs once here, explicitly, because the assignments above happen before
            // any handler is attached and so trigger nothing.
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);

            // Subscribing last means only later edits, not the initial load, cause revalidation.
            SubscribeAfterChange();
        }

        private void SubscribeAfterChange()
        {
            EmergencyStop.AfterValueChange += AfterValueChange;
            Controls.AfterValueChange      += AfterValueChange;
            Interlocks.AfterValueChange    += AfterValueChange;
            Comments.AfterValueChange      += AfterValueChange;
        }
        
        private void UnsubscribeAfterChange()
        {
            EmergencyStop.AfterValueChange -= AfterValueChange;
            Controls.AfterValueChange      -= AfterValueChange;
            Interlocks.AfterValueChange    -= AfterValueChange;
            Comments.AfterValueChange      -= AfterValueChange;
        }
        
		/// <summary>
		/// There are two overloads because the comment and the option properties raise differently
		/// typed event args; both just revalidate the whole section, with the task not awaited by
		/// whoever changed the value.
		/// </summary>
		private async void AfterValueChange(object sender, AfterValueChangeEventArgs<string> e)
		{
            await ValidateDataAsync().ConfigureAwait(false);
        }

        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync().ConfigureAwait(false);
        }
        
		/// <summary>
		/// Validates the section as one DTO and gives the same result to every property. Each
		/// property can then pick up its own part, and the return is true only when the whole DTO
		/// passes.
		/// </summary>
		public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
		{
            var result = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);

            EmergencyStop.RegisterValidatedResult(result);
            Controls.RegisterValidatedResult(result);
            Interlocks.RegisterValidatedResult(result);
            Comments.RegisterValidatedResult(result);
            
            return result.IsSuccess;
        }

        public SafetyDto CreateDto()
        {
            // The null-conditional unwrap turns an empty selection into a null answer string
            // instead of throwing.
            return new SafetyDto {EmergencyStop = EmergencyStop.Value?.Value, Controls = Controls.Value?.Value, Interlocks = Interlocks.Value?.Value, Comments = Comments.Value};
        }


		#region Disposing-

        /// <summary>
        /// _isDisposed makes the unsubscribe and validable removal run only once, even across
        /// repeated calls, while base.Dispose is still called every time.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    UnsubscribeAfterChange();
                    
                    RemoveValidables(EmergencyStop, Controls, Interlocks, Comments);
                }

                this._isDisposed = true;
            }
            
            base.Dispose(disposing);
        }
		#endregion

		#endregion        
    }
}
