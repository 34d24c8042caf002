/*
 * Drives the screen where the user reviews and saves a load calibration for each dynamic-test
 * article. Initialize first uses the mediator to query the articles, the external-scale setting
 * and the device units of measure. It then settles a calibration target: the external scale, the
 * first stored article calibration, or a conveyor the user picks in an overlay selector. Only
 * after that does it build one editor view model per article for that target. A later conveyor
 * change asks for confirmation and pushes the new target into every editor, and Save commits the
 * editors before closing, which disposes them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MediatR;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Certificate.Queries;
using PRIRONOR.Certificates.AWICC.Application.Device.Queries;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Queries;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel
{
    /// <inheritdoc cref="IDTLCWorkspace"/>
    public class DTLCWorkspaceModel : WorkspaceModel, IDTLCWorkspace
    {
        /// <summary>
        /// Null until Initialize settles a target; staying null after the queries and the
        /// stored-calibration lookup is what opens the selector dialog.
        /// </summary>
        private DTLCTarget _target;
        private readonly IMediator _mediator;
        private readonly IArticleCalibrationViewModelFactory _articleCalibrationViewModelFactory;
        private readonly IDialogService _dialogService;
        private readonly DTLCalibrationTranslations _translation;
        /// <summary>
        /// Makes the body of Dispose run only once, so the editors are not disposed twice by
        /// repeated Dispose calls.
        /// </summary>
        private bool _isDisposed;
        private RelayCommand _saveCommand;
        private RelayCommand _changeTargetCommand;
        /// <summary>
        /// Filled by QueryModel and read by GetTargetFromCalibration and
        /// CreateCalibrationViewModels, so QueryModel must finish before either runs.
        /// </summary>
        private IReadOnlyCollection<ArticleDto> _articles;
        /// <summary>
        /// Device units of measure from QueryModel, handed unchanged to every editor the factory
        /// creates.
        /// </summary>
        private DeviceUomInfo _unitsOfMeasure;

        /// <inheritdoc />
        public DTLCTarget Target
        {
            get => _target;
            private set
            {
                // An unchanged value returns early, so no PropertyChanged notification is raised
                // for it.
                if (_target == value)
                {
                    return;
                }

                _target = value;
                RaisePropertyChanged(nameof(Target));
            }
        }

        /// <inheritdoc />
        public IOverlayDialogBroker OverlayDialogBroker { get; }

        /// <inheritdoc />
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(Save, CanSave));

        /// <summary>
        /// With no editors, Any is false, so Save stays disabled even though IsValid (All over an
        /// empty set) is true.
        /// </summary>
        private bool CanSave() => IsValid && ArticleCalibrations.Any(x => !x.IsReadOnly);

        /// <inheritdoc />
        public bool IsValid => ArticleCalibrations.All(x => x.IsValid);

        /// <inheritdoc />
        public ICommand ChangeTargetCommand =>
            _changeTargetCommand ?? (_changeTargetCommand = new RelayCommand(ChangeTarget, CanChangeTarget));

        private bool CanChangeTarget()
        {
            // The comparison is true when Target is null or uses the external scale, so a change
            // is only offered for a known conveyor target.
            if (Target?.UseExternalScale != false)
            {
                return false;
            }

            // At least one editor must also be editable, or there is nothing the new target could
            // affect.
            return ArticleCalibrations.Any(x => !x.IsReadOnly );
        }

        private void ChangeTarget()
        {
            // Opens the selector as cancelable, preselecting the current conveyor. Only Ok has a
            // handler, so Cancel leaves the target untouched.
            OverlayDialogBroker.ShowDialog<IDTLCSelectorModel, OkCancelDialogResult>(
                new Dictionary<OkCancelDialogResult, Action<IDTLCSelectorModel>>
                {
                    {
                        OkCancelDialogResult.Ok,
                        dlg =>
                        {
                            // A conveyor picked here always gives a target that does not use the
                            // external scale.
                            var target = new DTLCTarget(dlg.SelectedConveyorId, false);
                            OnTargetChange(target);
                        }
                    }
                },
                dlg => dlg.Initialize(true, Target?.TargetConveyorId ?? ConveyorId.Empty),
                null);

        }

        private void OnTargetChange(DTLCTarget target)
        {
            // The user must confirm the change; answering No leaves both Target and the editors as
            // they were.
            if (!_dialogService.ShowYesNoDialog(
                ChangeableString.Create(_translation, x => x.ChangingConveyorTitle),
                ChangeableString.Create(_translation, x => x.ChangingConveyorDescription),
                ChangeableString.Create(_translation, x => x.ChangingConveyorYes),
                ChangeableString.Create(_translation, x => x.ChangingConveyorNo)))
            {
                return;
            }

            // Target is assigned before the loop so that every editor receives the new value.
            Target = target;

            foreach (var articleCalibration in ArticleCalibrations)
            {
                // Each editor's asynchronous update is blocked on in turn, without cancellation,
                // so the editors are updated one after another.
                articleCalibration.SetCalibrationTarget(Target, CancellationToken.None).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        ///    Main constructor of the <see cref="DTLCWorkspaceModel"/>
        /// </summary>
        /// <param name="overlayDialogBroker">Overlay dialog broker needed to manage this screen </param>
        /// <param name="mediator">Mediator used to get the needed information from the infrastructure and domain.</param>
        /// <param name="articleCalibrationViewModelFactory">Factory used to create the view models for each
        /// <see cref="ArticleDto"/>
        /// </param>
        /// <param name="dialogService">Dialog service used to answer us about user decisions</param>
        /// <param name="translation">Translations used in this view model.</param>
        /// <exception cref="ArgumentNullException">
        ///    One of the parameters is Null.
        /// </exception>
        public DTLCWorkspaceModel(IOverlayDialogBroker overlayDialogBroker,
            IMediator mediator,
            IArticleCalibrationViewModelFactory articleCalibrationViewModelFactory,
            IDialogService dialogService,
            DTLCalibrationTranslations translation)
        {
            // The editors are added later by CreateCalibrationViewModels; this collection instance
            // is never replaced.
            ArticleCalibrations = new ObservableCollection<IArticleCalibrationViewModel>();
            OverlayDialogBroker = overlayDialogBroker ?? throw new ArgumentNullException(nameof(overlayDialogBroker));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _articleCalibrationViewModelFactory = articleCalibrationViewModelFactory ?? throw new ArgumentNullException(nameof(articleCalibrationViewModelFactory));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _translation = translation ?? throw new ArgumentNullException(nameof(translation));

            Title = ChangeableString.Create(_translation, x => x.Title);
        }

        /// <summary>
        /// Query all the needed data from the infrastructure and domain.
        /// </summary>
        /// <param name="cancellationToken">Token used to cancel the operation.</param>
        /// <returns>A task that could be waited in order to wait of the query ends.</returns>
        private async Task QueryModel(CancellationToken cancellationToken)
        {
            // The three queries run one after another; ConfigureAwait(true) resumes on the
            // captured context, so Target's PropertyChanged is raised there.
            var dynamicTestArticlesResponse =
                await _mediator.Send(new GetDynamicTestArticlesQuery(), cancellationToken)
                    .ConfigureAwait(true);

            _articles = dynamicTestArticlesResponse.Articles;

            var externalDetails = await _mediator.Send(new GetAwiccServicesAndTolerancesQuery(), cancellationToken)
                .ConfigureAwait(true);

            // The external-scale setting takes priority; a target set here makes Initialize skip
            // the stored-calibration lookup.
            if (externalDetails.UseExternalScale)
            {
                Target = DTLCTarget.ExternalScale;
            }

            var uom = await _mediator.Send(new GetAwDeviceUnitsOfMeasureQuery(), cancellationToken)
                .ConfigureAwait(true);

            _unitsOfMeasure = uom;
        }

        ///<inheritdoc />
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            await QueryModel(cancellationToken).ConfigureAwait(true);
            // Target is null here only when the external scale is not in use.
            if (Target == null)
            {
                // Falls back to a target stored with an existing article calibration.
                GetTargetFromCalibration();

                if (Target == null)
                {
                    // With no target known, the user is asked for one in a dialog that starts with
                    // no preselection and cannot be cancelled. The editors are then built from the
                    // Ok handler instead of below.
                    OverlayDialogBroker.ShowDialog<IDTLCSelectorModel, OkCancelDialogResult>(
                        new Dictionary<OkCancelDialogResult, Action<IDTLCSelectorModel>>
                        {
                            {
                                OkCancelDialogResult.Cancel,
                                dlg => Close(false)
                            },
                            {
                                OkCancelDialogResult.Ok,
                                async dlg =>
                                {
                                    Target = new DTLCTarget(dlg.SelectedConveyorId, false);
                                    // Awaited inside the dialog callback, so the UI thread stays
                                    // free while the editors are built.
                                    await CreateCalibrationViewModels(cancellationToken).ConfigureAwait(true);
                                }
                            }
                        },
                        dlg => dlg.Initialize(false, ConveyorId.Empty),
                        null);

                    // Returning here keeps the editors from being built before a conveyor is
                    // chosen, and stops them being built a second time.
                    return;
                }
            }

            // Reached when the target came from the external-scale setting or from a stored
            // calibration.
            await CreateCalibrationViewModels(cancellationToken).ConfigureAwait(true);
        }

        private void GetTargetFromCalibration()
        {

            // The first article whose Calibration is not null supplies the target. For example,
            // calibrations [null, c1, c2] take c1's conveyor and external-scale flag. No articles,
            // or all nulls, leave Target null.
            var calibration =
                _articles
                    .Select(x => x.Calibration)
                    .FirstOrDefault(c => c != null);

            if(calibration != null)
            {
                Target = new DTLCTarget(calibration.TargetConveyorId, calibration.UseExternalScaleForCalibration);
            }
        }

        private async Task CreateCalibrationViewModels(CancellationToken cancellationToken)
        {
            // The editors are created one at a time, each awaited before the next, so
            // ArticleCalibrations keeps the article order.
            foreach (var articleDto in _articles)
            {
                ArticleCalibrations.Add(
                    await _articleCalibrationViewModelFactory.CreateViewModel(
                        articleDto,
                        _unitsOfMeasure,
                        Target,
                        cancellationToken).ConfigureAwait(true));
            }
        }

        private void Save()
        {
            // Each editor's changes are committed synchronously in order; if one throws, the loop
            // stops and Close is not reached.
            foreach (var calibration in ArticleCalibrations)
            {
                calibration.AcceptChanges(CancellationToken.None).GetAwaiter().GetResult();
            }

            Close(true);
        }

        /// <inheritdoc />
        public ObservableCollection<IArticleCalibrationViewModel> ArticleCalibrations { get; }

        protected override void Close(bool result)
        {
            // The base close runs first, and then the editors are disposed; they stay in the
            // collection afterwards.
            base.Close(result);

            foreach (var calibration in ArticleCalibrations)
            {
                calibration.Dispose();
            }
        }

        ///<inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, the editors are not touched and only the flag is set.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    foreach (var calibration in ArticleCalibrations)
                    {
                        calibration.Dispose();
                    }
                }

                _isDisposed = true;
            }

            // The base Dispose runs on every call, including repeated ones.
            base.Dispose(disposing);
        }
    }
}
