/*
 * Hosts the list of per-lane photo-eye rows: GetPhotoEyesQuery supplies the lanes, and the screen
 * element factory creates one PhotoEyeItemViewModel for each of them. The unit of measure,
 * completion flag and stage from the query are stored for later DTOs and commands. Any row change
 * triggers validation of the whole list, an UpdatePhotoEyeCommand for the selected row and a state
 * refresh of that row. Validation results go to every row, and each row filters them by lane. Save
 * sends the full list with CreateOrUpdatePhotoEyesCommand, and Dispose detaches and disposes every
 * row.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.CreateOrUpdatePhotoEyes;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetConditions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using NorreRo.Common.Application;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ISFS.Core;
using Castle.Core.Logging;
using NorreRo.Common.Domain.Extensions;

namespace NorreRo.AWICC.Screens.Conditions.ViewModel
{
    public class PhotoEyeViewModel : HubValidableModel, IScreenElement, IInitializable
    {
        #region Properties

        /// <summary>
        /// The selected photo eye item
        /// </summary>
        public PhotoEyeItemViewModel SelectedPhotoEye { get; set; }

        /// <summary>
        /// Represents the unit of measure for displaying the entire records
        /// </summary>
        public string DimensionUnitOfMeasure { get; private set; }

        /// <summary>
        /// The photo eyes items
        /// </summary>
        public ViewModelPropertyEx<ObservableCollection<PhotoEyeItemViewModel>> PhotoEyesItems { get; }

        #endregion

        #region Members

        readonly IRequestCourier _mediator;
        readonly IDataValidator<PhotoEyesDto> _validator;
        readonly IScreenElementFactory _screenElementFactory;

        /// <summary>
        /// These two come from the query and are passed back unchanged into each DTO and command.
        /// </summary>
        private bool _isCompleted;
        private string _stage;
        bool _disposed;

        #endregion

        public PhotoEyeViewModel(ILogger logger,
            IRequestCourier mediator,
            IDataValidator<PhotoEyesDto> validator,
            IScreenElementFactory screenElementFactory,
            PhotoEyeTranslations translations) : base(logger, translations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));

            PhotoEyesItems = new ViewModelPropertyEx<ObservableCollection<PhotoEyeItemViewModel>>(nameof(PhotoEyesItems), translations);
            PhotoEyesItems.Populate(new ObservableCollection<PhotoEyeItemViewModel>());

            AddValidables(PhotoEyesItems);
        }

        #region ViewModel

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Each Tap runs its action only when the query result is a success; a failure skips
            // loading the rows and the final validation.
            await _mediator.Send(new GetPhotoEyesQuery(), cancellationToken)
                            .Tap(pe => DimensionUnitOfMeasure = pe.DimensionUnitOfMeasure)
                            .Tap(pe => _isCompleted = pe.IsCompleted)
                            .Tap(pe => _stage = pe.Stage)
                            .Tap(async pe =>
                            {
                                foreach (var c in pe.PhotoEyes)
                                {
                                // Each row is initialized from its DTO before it is added, so the
                                // list never holds an unloaded row.
                                var vm = _screenElementFactory.CreateElement<PhotoEyeItemViewModel>("CONDITIONS-PHOTOEYE-ITEM");
                                await vm.Initialize(c).ConfigureAwait(true);
                                PhotoEyesItems.Value.Add(vm);
                                vm.ElementChanged += PhotoEye_ElementChanged;
                                // This runs on every pass but always yields the first item, so the
                                // first lane stays selected after loading. That selection decides
                                // which row is sent and refreshed when any row changes.
                                SelectedPhotoEye = PhotoEyesItems.Value?.First();
                                AddValidables(vm);
                                }
                            })
                            .Tap(_ => ValidateDataWithSave(cancellationToken))
                            .ConfigureAwait(false);
        }

        /// <summary>
        /// Runs on any row change: it validates the list and sends the selected row, then
        /// recomputes that row's enablement from its current values. As an async void handler, it
        /// returns no task, so any exception it throws does not come back to the code raising the
        /// event.
        /// </summary>
        async void PhotoEye_ElementChanged(object sender, ElementChangedEventArgs e)
        {
            await ValidateDataWithSave(CancellationToken.None).ConfigureAwait(false);
            if (SelectedPhotoEye != null) await SelectedPhotoEye.CalculateState(SelectedPhotoEye.CreateDto()).ConfigureAwait(false);
        }

        public async Task<bool> ValidateDataWithSave(CancellationToken cancellationToken)
        {
            // Validation covers the whole list DTO, not only the selected row.
            var result = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(true);

            if (SelectedPhotoEye != null)
            {
                // Only the selected row is sent, whatever the validation outcome, together with
                // the stored completion flag and unit.
                await _mediator.Send(new UpdatePhotoEyeCommand(SelectedPhotoEye.CreateDto(), _isCompleted, DimensionUnitOfMeasure)).ConfigureAwait(false);
            }

            // Every row gets the same result and keeps the entries that match its lane.
            PhotoEyesItems.Value.ForEach(c => c.RegisterValidationResult(result));
            return result.IsSuccess;
        }

        public PhotoEyesDto CreateDto()
        {
            // PhotoEyes is a deferred Select over the live collection, so it reflects the rows
            // present when the DTO is enumerated, not when it was built.
            return new PhotoEyesDto
            {
                PhotoEyes = PhotoEyesItems.Value.Select(c => new PhotoEyeDto
                {
                    EntryEyeMeasurement = c.EntryEyeMeasurement,
                    HasExitPhotoEye = c.HasExitPhotoEye,
                    LaneNumber = c.LaneNumber,
                    HasEntryPhotoEye = c.HasEntryPhotoEye
                }),
                DimensionUnitOfMeasure = DimensionUnitOfMeasure,
                IsCompleted = _isCompleted,
                Stage = _stage
            };
        }

        #endregion

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            // Finally turns the command result, success or failure, into its IsSuccess flag.
            return _mediator.Send(new CreateOrUpdatePhotoEyesCommand(CreateDto()), cancellationToken)
                .Finally(r => r.IsSuccess);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveValidables(PhotoEyesItems);
                    // Each row is unhooked before it is disposed, so a later change cannot call
                    // back into this view model.
                    PhotoEyesItems.Value.ForEach(c =>
                    {
                        RemoveValidables(c);
                        c.ElementChanged -= PhotoEye_ElementChanged;
                        c.Dispose();
                    });
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
