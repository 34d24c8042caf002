/*
 * Holds the sensors and alarms part of a preventative maintenance record as three answer
 * selections and a comment, and keeps them validated against a SensorsAlarmsDto validator.
 * Initialize must be called first. It loads the answer options and selects the stored answers. It
 * then registers the four properties for validation, runs one validation, and only after that
 * attaches change handlers. Each later change rebuilds the DTO, validates it and hands the one
 * result to all four properties. Dispose undoes the subscriptions and the validable registration.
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
    public class SensorsAlarmsSectionViewModel : FocusableViewModel
    {
        private PreventativeMaintenanceTranslations              _translations;
		private bool                                             _isDisposed   = false;
		private readonly IDataValidator<SensorsAlarmsDto>        _validator;

        #region Properties
		
        /// <summary>
        /// Option source for Sensors, Reflectors and SignalingDevice alike; each entry pairs an
        /// answer string with its translation, and entries accumulate if Initialize runs more than
        /// once.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> AnswerItems     { get; } = new ObservableCollection<ChangeableOptionItem<string>>();
        
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Sensors           { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Reflectors        { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> SignalingDevice   { get; set; }
        public ViewModelPropertyEx<string>                       Comments          { get; }

        #endregion
        
        #region Constructor
        
        public SensorsAlarmsSectionViewModel(ILogger logger, PreventativeMaintenanceTranslations translations, IDataValidator<SensorsAlarmsDto> dataValidator) : base(logger, translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validator    = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));

            Sensors = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Sensors), _translations);
            Reflectors = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Reflectors), _translations);
            SignalingDevice = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(SignalingDevice), _translations);
            Comments = new ViewModelPropertyEx<string>(nameof(Comments), _translations);
        }
        
        #endregion
        
        #region Methods

		/// <summary>
		/// A null record throws before any state is touched; otherwise the selections are set from
		/// the record's SensorsAlarms values.
		/// </summary>
		public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance, CancellationToken cancellationToken)
		{
			if (preventativeMaintenance == null) throw new ArgumentNullException(nameof(preventativeMaintenance));
            
            IsCompleted = preventativeMaintenance.IsCompleted;
            
            foreach (var answer in preventativeMaintenance.AnswersItems)
            {
                AnswerItems.Add(new ChangeableOptionItem<string>(answer, _translations.GetChangeable(answer)));
            }
            
            // An answer absent from the options, such as "C" when only "A" and "B" exist, leaves
            // the selection null through FirstOrDefault.
            Sensors.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.SensorsAlarms.Sensors);
            Reflectors.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.SensorsAlarms.Reflectors);
            SignalingDevice.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.SensorsAlarms.SignalingDevice);
            Comments.Value = preventativeMaintenance.SensorsAlarms.Comments;
            
            AddValidables(Sensors, Reflectors, SignalingDevice, Comments);
            
            // The first validation is done directly since no change handler is attached yet when
            // the values above are assigned.
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);

            // Handlers attach last so loading the stored values does not set off extra
            // validations.
            SubscribeAfterChange();
        }

        private void SubscribeAfterChange()
        {
            Sensors.AfterValueChange += AfterValueChange;
            Reflectors.AfterValueChange      += AfterValueChange;
            SignalingDevice.AfterValueChange    += AfterValueChange;
            Comments.AfterValueChange      += AfterValueChange;
        }
        
        private void UnsubscribeAfterChange()
        {
            Sensors.AfterValueChange -= AfterValueChange;
            Reflectors.AfterValueChange      -= AfterValueChange;
            SignalingDevice.AfterValueChange    -= AfterValueChange;
            Comments.AfterValueChange      -= AfterValueChange;
        }
        
		/// <summary>
		/// Overloads differ only in event-arg type, string for Comments and option items for the
		/// rest; either one revalidates everything, and the resulting task is not returned to the
		/// property raising the event.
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
		/// One validator call covers all fields, and the same result goes to each property so each
		/// can show its own outcome; the return mirrors the validator's success flag.
		/// </summary>
		public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
		{
            var result = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);

            Sensors.RegisterValidatedResult(result);
            Reflectors.RegisterValidatedResult(result);
            SignalingDevice.RegisterValidatedResult(result);
            Comments.RegisterValidatedResult(result);
            
            return result.IsSuccess;
        }

        public SensorsAlarmsDto CreateDto()
        {
            // Selections are unwrapped with ?. so an unset Sensors, Reflectors or SignalingDevice
            // yields a null answer string.
            return new SensorsAlarmsDto {Sensors = Sensors.Value?.Value, Reflectors = Reflectors.Value?.Value, SignalingDevice = SignalingDevice.Value?.Value , Comments = Comments};
        }


		#region Disposing-

        /// <summary>
        /// The _isDisposed flag limits handler removal and RemoveValidables to the first call,
        /// while base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    UnsubscribeAfterChange();
                    
                    RemoveValidables(Sensors, Reflectors, SignalingDevice, Comments);
                }

                this._isDisposed = true;
            }
            
            base.Dispose(disposing);
        }
		#endregion

		#endregion        
    }
}
