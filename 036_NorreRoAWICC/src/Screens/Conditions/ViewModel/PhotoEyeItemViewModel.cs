/*
 * Backs one lane's photo-eye row: entry and exit flags, the entry measurement and the lane number
 * are held as view-model properties. BeforeChange handlers keep the flags and the measurement
 * consistent with each other. Initialize fills the properties from a PhotoEyeDto and then runs
 * CalculateState, which asks the state manager which fields are editable and revalidates. A parent
 * pushes a shared validation result in through RegisterValidationResult and reads current values
 * back through CreateDto.
 */
using NorreRo.Common.Application;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.WPF.MVVM;
using Castle.Core.Logging;

namespace NorreRo.AWICC.Screens.Conditions.ViewModel
{
    public class PhotoEyeItemViewModel : HubValidableModel, IScreenElement, IInitializable
    {
        #region Members

        /// <summary>
        /// Guards Dispose so the handlers are unhooked and the validables removed only once, even
        /// if Dispose runs more than once.
        /// </summary>
        bool _disposed;
        /// <summary>
        /// Decides from a PhotoEyeDto which fields are editable; CalculateState is its only user
        /// here.
        /// </summary>
        readonly IStateManager<PhotoEyeDto> _stateManager;

        #endregion

        #region Properties

        /// <summary>
        /// If photo eye item has entry photo eye
        /// </summary>
        public ViewModelPropertyEx<bool> HasEntryPhotoEye { get; }

        /// <summary>
        /// Indicates if has exit photo eye
        /// </summary>
        public ViewModelPropertyEx<bool> HasExitPhotoEye { get; }

        /// <summary>
        /// Entry eye measurement
        /// </summary>
        public ViewModelPropertyEx<decimal?> EntryEyeMeasurement { get; }

        /// <summary>
        /// Lane number
        /// </summary>
        public ViewModelPropertyEx<int> LaneNumber { get; }

        #endregion

        public PhotoEyeItemViewModel(ILogger logger, IStateManager<PhotoEyeDto> stateManager, PhotoEyeTranslations translations) : base(logger, translations)
        {
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));

            // Each filter keeps validation entries for this property name whose attributes include
            // this row's lane, so a result shared by all rows (for example, an error tagged lane
            // 2) marks only the lane 2 row. The lambdas read LaneNumber.Value only when they run,
            // so creating LaneNumber below works as long as no filter runs during construction.
            HasEntryPhotoEye = new ViewModelPropertyEx<bool>(c => c.PropertyName == nameof(HasEntryPhotoEye) && c.Attributes.Any(x => x.Equals(LaneNumber.Value)), translations);
            HasExitPhotoEye = new ViewModelPropertyEx<bool>(c => c.PropertyName == nameof(HasExitPhotoEye) && c.Attributes.Any(x => x.Equals(LaneNumber.Value)), translations);
            EntryEyeMeasurement = new ViewModelPropertyEx<decimal?>(c => c.PropertyName == nameof(EntryEyeMeasurement) && c.Attributes.Any(x => x.Equals(LaneNumber.Value)), translations);

            LaneNumber = new ViewModelPropertyEx<int>(nameof(LaneNumber), translations);

            HasEntryPhotoEye.BeforeChange += HasEntryPhotoEye_BeforeChange;
            HasExitPhotoEye.BeforeChange += HasExitPhotoEye_BeforeChange;
            // Only these three take part in validation; LaneNumber is left out and serves only to
            // key the filters above.
            AddValidables(EntryEyeMeasurement, HasEntryPhotoEye, HasExitPhotoEye);
        }

        #region ViewModel

        public async Task Initialize(PhotoEyeDto photoEyeDto)
        {
            if (photoEyeDto == null)
            {
                throw new ArgumentNullException(nameof(photoEyeDto));
            }

            // LaneNumber is filled first because the validation filters of the other properties
            // match on it.
            LaneNumber.Populate(photoEyeDto.LaneNumber);
            EntryEyeMeasurement.Populate(photoEyeDto.EntryEyeMeasurement);
            HasEntryPhotoEye.Populate(photoEyeDto.HasEntryPhotoEye);
            HasExitPhotoEye.Populate(photoEyeDto.HasExitPhotoEye);

            await CalculateState(photoEyeDto).ConfigureAwait(false);
        }

        public void RegisterValidationResult(CSharpFunctionalExtensions.Result<MediatR.Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState> result)
        {
            // Every property gets the same result and keeps only the entries its filter matches.
            HasEntryPhotoEye.RegisterValidatedResult(result);
            HasExitPhotoEye.RegisterValidatedResult(result);
            EntryEyeMeasurement.RegisterValidatedResult(result);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            // Reports success without doing anything; the list view model saves rows from
            // CreateDto snapshots instead.
            return Task.FromResult(true);
        }

        #endregion

        #region Utils

        public async Task CalculateState(PhotoEyeDto dto)
        {
            // Editability is judged from the DTO passed in, not from the properties, so callers
            // pass CreateDto() when they want edits to count.
            var state = await _stateManager.EvaluateObjectState(dto).ConfigureAwait(false);

            HasExitPhotoEye.IsEnabled = state.CurrentState.IsExitPhotoEyeEditable;
            HasEntryPhotoEye.IsEnabled = state.CurrentState.IsEntryPhotoEyeEditable;
            EntryEyeMeasurement.IsEnabled = state.CurrentState.IsEntryEyeMeasurementEditable;

            await base.ValidateDataAsync().ConfigureAwait(false);
            Validate();
        }

        void HasEntryPhotoEye_BeforeChange(object sender, BeforeChangeEventArgs<bool> e)
        {
            // Unticking the entry eye clears its measurement, so a row without an entry eye keeps
            // no stale value.
            if (!e.NewValue)
            {
                EntryEyeMeasurement.Value = null;
            }
        }
        void HasExitPhotoEye_BeforeChange(object sender, BeforeChangeEventArgs<bool> e)
        {
            // Unticking the exit eye forces the entry eye on; because that new value is true, the
            // entry handler leaves the measurement untouched.
            if (!e.NewValue)
            {
                HasEntryPhotoEye.Value = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    HasEntryPhotoEye.BeforeChange -= HasEntryPhotoEye_BeforeChange;
                    HasExitPhotoEye.BeforeChange -= HasExitPhotoEye_BeforeChange;
                    RemoveValidables(EntryEyeMeasurement, HasEntryPhotoEye, HasExitPhotoEye);
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        internal PhotoEyeDto CreateDto()
        {
            // Builds a new DTO from the current values; the parent uses it to send the row and to
            // recompute its state.
            return new PhotoEyeDto
            {
                EntryEyeMeasurement = EntryEyeMeasurement.Value,
                HasEntryPhotoEye = HasEntryPhotoEye.Value,
                HasExitPhotoEye = HasExitPhotoEye.Value,
                LaneNumber = LaneNumber.Value
            };
        }
        #endregion
    }
}
