/*
 * Drives a wizard step in which the user keeps a list of articles for dynamic testing. Init loads
 * device settings and creates or reads the definition through MediatR, falling back to spec data
 * when that fails. It then fills the observable Articles list with view models from the factory.
 * Each article edit raises AfterChange, which revalidates the whole list and then saves the
 * selected article with an add-or-update command, while deletions send a delete command and then
 * revalidate. Device imports are fetched over the direct connection after a confirmation dialog
 * and merged by test load id. Accept confirms the test load change and then checks certificate
 * remarks, and _deviceSettings must be loaded by Init before articles are added or validated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;


using CSharpFunctionalExtensions;

using Castle.Core.Logging;
using MediatR;

using ISFS.Core;

using NorreRo.Common.Application;
using NorreRo.Common.Domain.Extensions;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;

using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadSpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using ArticleDtoQuery = PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition;
using GetDynamicTestLoadSpecOutputDto = PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition.DynamicTestLoadDefinitionDto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetArticleCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.RemoveArticleCertifaceRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.ConfirmTestLoadsChange;
using PRIRONOR.Certificates.Shared.Application.LMDC;
using System.Linq;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetNonMeasurableSpeedUnits;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.AddOrUpdateArticle;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.DeleteArticle;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetProposedArticlesImport;


namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel
{
    /// <summary>
    /// Wizard step view model whose validity combines the base rules with the validity of every
    /// article in Articles.
    /// </summary>
    public class DynamicTestLoadViewModel : HubValidableWizardViewModel
    {
        private readonly IArticleViewModelFactory _articleViewModelFactory;
        private readonly IMediator _mediator;
        private readonly IDirectConnectionService _directConnectionService;
        private readonly IDialogService _dialogService;
        private readonly IDataValidator<DynamicTestLoadDto> _dynamicTestLoadValidator;
        private readonly ILoadArticleConfirmationFactory _loadArticleConfirmationFactory;
        private readonly IVisualizationService _visualizationService;
        private readonly IDataValidator<ArticleCertificateRemarksDto> _remarksDataValidator;
        private readonly DynamicTestLoadTranslations _translations;
        private readonly DynamicTestLoadValidationTranslations _validationTranslations;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IStateManager<GetDynamicTestLoadSpecOutputDto> _stateManager;
        private readonly IArticleCertificateRemarksWorkspaceFactory _remarksWorkspaceFactory;
        /// <summary>
        /// Guards Dispose so the article cleanup runs once, although base.Dispose is still called
        /// on every call.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Taken from RequiresDeccEnabled of the loaded definition, with null read as false, and
        /// used as the starting eccentricity value of each article added by the user.
        /// </summary>
        private bool _eccentricityCalibrationEnabled;
        /// <summary>
        /// Command fields are created lazily on first access and reused after that.
        /// </summary>
        private ICommand _loadDeviceArticleDataCommand;
        private RelayCommand _deleteArticleCommand;
        private RelayCommand _addArticleCommand;
        /// <summary>
        /// Assigned in Init and passed to the factory, the add-or-update command and validation, so
        /// those paths need Init to have completed.
        /// </summary>
        private DeviceSettingsDto _deviceSettings;

        /// <summary>
        /// Stays true until Init copies the flag from the loaded definition, and it gates
        /// AddArticleCommand.
        /// </summary>
        public bool CanAddArticlesAndModifyConveyors { get; private set; } = true;

        /// <summary>
        /// Rejects null dependencies with ArgumentNullException and prepares an empty, registered
        /// article list; no data is loaded until Init runs.
        /// </summary>
        public DynamicTestLoadViewModel(
            ILogger logger,
            IArticleViewModelFactory articleViewModelFactory,
            IDataValidator<DynamicTestLoadDto> dynamicTestLoadValidator,
            IMediator mediator,
            IDirectConnectionService directConnectionService,
            IDeviceSettingsService deviceSettingsService,
            IDialogService dialogService,
            IVisualizationService visualizationService,
            IDataValidator<ArticleCertificateRemarksDto> remarksDataValidator,
            IArticleCertificateRemarksWorkspaceFactory remarksWorkspaceFactory,
            ILoadArticleConfirmationFactory loadArticleConfirmationFactory,
            DynamicTestLoadTranslations translations,
            DynamicTestLoadValidationTranslations validationTranslations,
            IStateManager<GetDynamicTestLoadSpecOutputDto> stateManager) : base(logger, translations)
        {
            _articleViewModelFactory = articleViewModelFactory ?? throw new ArgumentNullException(nameof(articleViewModelFactory));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _remarksDataValidator = remarksDataValidator ?? throw new ArgumentNullException(nameof(remarksDataValidator));
            _remarksWorkspaceFactory = remarksWorkspaceFactory ?? throw new ArgumentNullException(nameof(remarksWorkspaceFactory));
            _loadArticleConfirmationFactory = loadArticleConfirmationFactory ?? throw new ArgumentNullException(nameof(loadArticleConfirmationFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validationTranslations = validationTranslations ?? throw new ArgumentNullException(nameof(validationTranslations));
            _dynamicTestLoadValidator = dynamicTestLoadValidator ?? throw new ArgumentNullException(nameof(dynamicTestLoadValidator));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));

            // The predicate matches entries whose PropertyName is DynamicTestLoadDefinition,
            // ignoring case, which ties validation results reported for the whole definition to
            // the list property.
            Articles = new ViewModelPropertyEx<ObservableCollection<ArticleViewModel>>(
                c => c.PropertyName.Equals("DynamicTestLoadDefinition", StringComparison.OrdinalIgnoreCase),
                validationTranslations,
                ViewModelPropertyOptions.None);

            SelectedArticle = new ViewModelPropertyEx<ArticleViewModel>(nameof(SelectedArticle), translations);

            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));

            // The collection has to exist before Init, because AddArticle and validation call
            // Articles.Value directly.
            Articles.Value = new ObservableCollection<ArticleViewModel>();
            // Registering with the base lets it validate and notify through the list, and Dispose
            // removes the same registrations.
            AddValidables(Articles);
            AddNotifiables(Articles);
        }

        public ViewModelPropertyEx<ObservableCollection<ArticleViewModel>> Articles { get; private set; }
        public override bool IsValid
        {
            get
            {
                // A null list or any invalid article makes the step invalid before the base rules
                // are even checked.
                if ((Articles.Value is not null) && (Articles.Value.All(x => x.IsValid)))
                {
                    return base.IsValid;
                } 
                return false;
            }
        }

        public ICommand LoadDeviceArticleDataCommand => _loadDeviceArticleDataCommand ?? (_loadDeviceArticleDataCommand = new RelayCommand(LoadDeviceArticleData));

        /// <summary>
        /// CanDeleteArticle is the can-execute check, so the command is disabled when nothing is
        /// selected or the selected article was dynamically tested.
        /// </summary>
        public ICommand DeleteArticleCommand => _deleteArticleCommand ?? (_deleteArticleCommand = new RelayCommand(async () => await DeleteArticle(CancellationToken.None).ConfigureAwait(false), CanDeleteArticle));
        
        /// <summary>
        /// Adding is allowed only when every existing article is valid and the definition allows
        /// additions, so an invalid row has to be fixed before another is added.
        /// </summary>
        public ICommand AddArticleCommand => _addArticleCommand ?? (_addArticleCommand = new RelayCommand(async () => await AddArticle(new ArticleDtoQuery.ArticleListItemDto()
            {
                RequiresEccentricityCalibration = new Lockable<bool>(_eccentricityCalibrationEnabled, !_eccentricityCalibrationEnabled)
            }, true).ConfigureAwait(false), () => Articles.Value is not null && Articles.Value.All(x => x.IsValid) && CanAddArticlesAndModifyConveyors));

        public ViewModelPropertyEx<ArticleViewModel> SelectedArticle { get; }

        /// <summary>
        /// These getters read _deviceSettings, so they need Init to have run first.
        /// </summary>
        public string SpeedUnitOfMeasure => _deviceSettings.SpeedUnitOfMeasure;

        public string MassUnitOfMeasure => _deviceSettings.MassUnitOfMeasure;

        public ReadOnlyCollection<string> NonMeasurableUnits { get; private set; }

        public bool ConfiguredSpeedNotInSpeedUnits => _deviceSettings.ConfiguredSpeedNotInSpeedUnits;

        /// <summary>
        /// Builds the view model from the device settings and the DTO, hooks AfterChange so later
        /// edits revalidate and save, appends it and selects it. Callers that validate on their own
        /// pass validate false.
        /// </summary>
        private async Task AddArticle(ArticleDtoQuery.ArticleListItemDto articleDto, bool validate = true)
        {
            var viewModel = await _articleViewModelFactory.CreateArticleViewModel(_deviceSettings, articleDto).ConfigureAwait(false);

            viewModel.AfterChange += ArticleViewModel_AfterChange;
            Articles.Value.Add(viewModel);
            SelectedArticle.Value = viewModel;
            if (validate)
            {
                await ValidateAsync(CancellationToken.None).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Maps each proposed import DTO to a list item. Nullable numbers become Lockable values, a
        /// tare of zero is stored as null, missing conveyors give an empty list, and a missing
        /// photo gives an empty byte array, while a present photo is base64-decoded.
        /// </summary>
        private async Task AddDeviceArticles(ArticlesProposedImportResult result)
        {
            var articles = result.ToImport.Select(dto => new ArticleDtoQuery.ArticleListItemDto
            {
                TestLoadId = dto.TestLoadID,
                Name = dto.TestLoadName,
                Length = new Lockable<decimal?>(dto.Dimensions?.Length is not null ? (decimal)dto.Dimensions?.Length : null),
                Width = new Lockable<decimal?>(dto.Dimensions?.Width is not null ? (decimal)dto.Dimensions?.Width : null),
                Height = new Lockable<decimal?>(dto.Dimensions?.Height is not null ? (decimal)dto.Dimensions?.Height : null),
                Speed = new Lockable<decimal?>(dto.TargetSpeed?.Speed is not null ? (decimal)dto.TargetSpeed?.Speed : null),
                NominalGrossweight = dto.Mass?.NominalGrossWeight is not null ? (decimal)dto.Mass?.NominalGrossWeight : null,
                NominalNetWeight = new Lockable<decimal?>(dto.Mass?.NominalNetWeight is not null ? (decimal)dto.Mass?.NominalNetWeight : null),
                NominalTareWeight = new Lockable<decimal?>(dto.Mass is not null && dto.Mass.NominalTareWeight != 0 ? (decimal)dto.Mass?.NominalTareWeight : null),
                Conveyors = new ReadOnlyCollection<Lockable<int>>(dto.TargetConveyors?.Select(x => new Lockable<int>(x.ConveyorNumber)).ToList<Lockable<int>>() ?? new List<Lockable<int>>()),
                TargetThroughput = new Lockable<decimal?>(dto.TargetThroughput?.ItemsPerMinute is not null ? (decimal)dto.TargetThroughput?.ItemsPerMinute : null),
                CorrectionFactor = new Lockable<decimal?>((decimal)dto.CorrectionFactor),
                OnAWI = true,
                ImageBytes = dto.ArticlePhoto is null? [] : Convert.FromBase64String(dto.ArticlePhoto.Image),
            });
            // The projection above is lazy, so each DTO is mapped here as the loop reaches it.
            foreach (var item in articles) {
                // Matching by test load id updates an existing article in place instead of adding
                // a duplicate. For example, with A already listed and an import of A and B, A is
                // re-initialised and B is appended.
                var viewModel = Articles.Value.FirstOrDefault(x => x.TestLoadId.Value == item.TestLoadId);
                if (viewModel is not null) {
                    // Both branches leave the current item selected, because AddArticle selects
                    // the new view model, so the steps below act on this item.
                    SelectedArticle.Value = viewModel;
                    // ConfigureAwait(true) resumes on the captured context, which keeps the
                    // collection and selection changes on the thread that started the import.
                    await viewModel.Init(item).ConfigureAwait(true);
                } else
                {
                    await AddArticle(item, false).ConfigureAwait(true);
                }
                // When the import gives no positive gross weight, the article derives it itself
                // before the device capacity percentage is calculated.
                if (item.NominalGrossweight is null || item.NominalGrossweight <= 0) {
                    await SelectedArticle.Value.SetNominalGrossWeight().ConfigureAwait(true);
                }
                await SelectedArticle.Value.CalculatePercentOfDeviceCapacity().ConfigureAwait(true);
                // Validation runs after every item, so the results reflect the list as each
                // article is merged.
                await ValidateAsync(CancellationToken.None).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// This is an async void handler, so it cannot be awaited. Finally runs whatever the
        /// validation result is, and only the selected article is saved, not the sender, and only
        /// when the SelectedArticle property is valid.
        /// </summary>
        private async void ArticleViewModel_AfterChange(object sender, AfterChangeEventArgs e) =>
            await ValidateAsync(CancellationToken.None).Finally(async res =>
            {
                if (SelectedArticle.IsValid)
                {
                    await AddOrUpdateArticle(SelectedArticle.Value, CancellationToken.None).ConfigureAwait(false);
                }
            }).ConfigureAwait(false);

        /// <summary>
        /// Saving goes through Check, so a failed command stops the chain. On success the view
        /// model records the test load id of the DTO it just saved.
        /// </summary>
        private async Task AddOrUpdateArticle(ArticleViewModel article, CancellationToken cancellationToken) =>
            await ValidationStateBuilder.Pure(article.GetArticleDto()).Check(art =>
                _mediator.Send(new AddOrUpdateArticleCommand
                {
                    Article = art,
                    DeviceSettings = _deviceSettings
                },
                cancellationToken))
            .Tap(art =>
            {
                article.OrginalTestLoadId = art.TestLoadId;
            }).ConfigureAwait(false);

        /// <summary>
        /// Only a deletable selection is removed. The first command does not force the delete, and
        /// its failure is handed to ConfirmDeletion, and on success the row is removed from the
        /// list and the whole definition is revalidated.
        /// </summary>
        private async Task DeleteArticle(CancellationToken cancellationToken) =>
            await ValidationStateBuilder.Pure().CheckIf(
                CanDeleteArticle(),
                async _ => await _mediator.Send(new DeleteArticleCommand(SelectedArticle.Value.TestLoadId.Value, false), CancellationToken.None)
                    .OnFailureCompensate(async d => await ConfirmDeletion(d)))
                .Tap(RemoveArticleFromList)
                .Tap(() => ValidateAsync(cancellationToken)).ConfigureAwait(false);

        /// <summary>
        /// The index is taken before removal so that a neighbour can be selected afterwards.
        /// </summary>
        private void RemoveArticleFromList()
        {
            var index = Articles.Value.IndexOf(SelectedArticle.Value);
            if (index == -1)
            {
                return;
            }

            Articles.Value.Remove(SelectedArticle.Value);

            if (SelectedArticle.Value is null)
            {
                return;
            }

            // Removing the first row selects the new first row. For example, removing A from A, B,
            // C selects B, while removing B selects A, the previous row.
            if (index == 0)
            {
                SelectedArticle.Value = Articles.Value[0];

                return;
            }

            SelectedArticle.Value = Articles.Value[index - 1];
        }

        /// <summary>
        /// The question is shown only when the failure carries the error code for an article used
        /// in a NAWI pre-test, because the &amp;&amp; stops at a false code check. A yes resends
        /// the delete command with true. A missing code or a no answer continues through
        /// ValidationStateBuilder.Zero() instead of the forced delete.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> ConfirmDeletion(IValidationState state) =>
            await ValidationStateBuilder.AsUnit(ValidationStateBuilder.Pure(state.ToErrors().Any(c => c.ErrorCode == "DeleteArticleUsedInNAWIPreTestComfirmationError") &&
                _dialogService.ShowYesNoDialog(ChangeableString.Create(_translations.AWIInventory),
                                               ChangeableString.Create(_translations, t => string.Format(CultureInfo.InvariantCulture, t.ArticleUsedInNAWIPreTest, SelectedArticle.Value.TestLoadId.Value)),
                                               ChangeableString.Create(string.Empty),
                                               ChangeableString.Create(string.Empty)))
                            .CheckIf(confirmed => confirmed, async _ =>
                                await _mediator.Send(new DeleteArticleCommand(SelectedArticle.Value.TestLoadId.Value, true), CancellationToken.None))
                            .CheckIf(confirmed => !confirmed, _ => ValidationStateBuilder.Zero()))
                            .ConfigureAwait(false);

        /// <summary>
        /// Dynamically tested articles cannot be deleted, and the list must not be empty.
        /// </summary>
        private bool CanDeleteArticle() => SelectedArticle?.Value is not null && !SelectedArticle.Value.DynamicallyTested && Articles.Value.Any();

        /// <summary>
        /// Validates all articles together with the device settings, pushes the result to the list
        /// property and the selected article, and returns it so that callers can chain on it.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> ValidateAsync(CancellationToken cancellationToken)
        {
            var result = await _dynamicTestLoadValidator.ValidateAsync(GetValidationDynamicTestLoadData(), cancellationToken).ConfigureAwait(false);

            Articles.RegisterNotifiedResult(result);
            SelectedArticle?.Value?.RegisterValidatedResults(result);

            return result;
        }

        /// <summary>
        /// Non-measurable speed units are fetched only when the configured speed is not in speed
        /// units. After that the definition is created, and only if that works is it read back with
        /// an empty error collection. The rest of the chain uses that outcome.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            _deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(false);
            await ValidationStateBuilder.Pure(_deviceSettings)
                .CheckIf(_ => _deviceSettings.ConfiguredSpeedNotInSpeedUnits,
                       async c => ValidationStateBuilder.Pure(await _mediator.Send(new GetNonMeasurableSpeedUnitsQuery(), cancellationToken).ConfigureAwait(false))
                           .Tap(non => NonMeasurableUnits = non.Select(type => _translations.GetChangeable(type.Name).Value).ToReadOnlyCollection()))
                .Check(c => _mediator.Send(new CreateDynamicTestLoadCommand(), cancellationToken))
                .Bind(c => _mediator.Send(new ArticleDtoQuery.GetDynamicTestLoadDefinitionQuery(), cancellationToken))
                .Map(dtl => new DynamicTestLoadDefinitionResult(dtl, ValidationErrorCollection.Empty))
                .Finally(create =>
                    create.Compensate(c => ValidationStateBuilder.Pure().Map(unit => _mediator.Send(new GetDynamicTestLoadSpecDataQuery(), cancellationToken)))
                        .Tap(dtl =>
                        {
                            // Copies the permission that AddArticleCommand and conveyor changes
                            // depend on.
                            CanAddArticlesAndModifyConveyors = dtl.TestLoads.CanAddArticlesAndModifyConveyors;
                        })
                        .TapIf(dtl => dtl?.TestLoads != null,
                        dtl =>
                        {                    
                            // Passes the loaded test loads to the state manager once, before the
                            // articles are built from them.
                            _stateManager.EvaluateObjectState(dtl.TestLoads);
                            _eccentricityCalibrationEnabled = dtl.TestLoads.RequiresDeccEnabled.GetValueOrDefault();
                        })
                        .TapIf(dtl => dtl?.TestLoads?.Articles != null && dtl.TestLoads.Articles.Any(),
                        async dtl =>
                        {
                            // The additions are awaited one by one, so every article is in the
                            // list before the validation below runs.
                            foreach (var art in dtl.TestLoads.Articles)
                            {
                                await AddArticle(art).ConfigureAwait(false);
                            }
                        })
                        .Finally(async result =>
                        {
                            // Validation runs once after loading. The messages of the loaded
                            // result are then merged into the list notifications.
                            var validation = await ValidateAsync(cancellationToken).ConfigureAwait(false);
                            result.Map(dtl => dtl.Messages).Tap(AppendCombinedArticlesMessages);
                            return validation;
                        })
                        .Finally(async validation =>
                        {
                            // When creation or reading failed and spec data was used instead,
                            // every valid article is saved again through AddOrUpdateArticle.
                            if (create.IsFailure)
                            {
                                foreach (var article in Articles.Value.Where(x => x.IsValid))
                                {
                                    await AddOrUpdateArticle(article, cancellationToken).ConfigureAwait(false);
                                }
                            }
                        }))
                        .ConfigureAwait(true);
        }

        /// <summary>
        /// The device fetch starts only when the confirmation workspace returns true. The finally
        /// block releases the confirmation object even if showing it or starting the fetch throws.
        /// </summary>
        private void LoadDeviceArticleData()
        {
            var loadArticleConfirmation = _loadArticleConfirmationFactory.Create();
            try
            {
                if (_visualizationService.ShowModalWorkspace(loadArticleConfirmation))
                {
                    _directConnectionService.FetchDeviceTestLoadsConfiguration(ProcessImportConfiguration, CancellationToken.None);
                }
            } finally
            {
                _loadArticleConfirmationFactory.Release(loadArticleConfirmation);
            }
        }

        /// <summary>
        /// Callback for the device fetch. The proposed import is computed first, then articles are
        /// merged, the messages are combined and the completion dialog is shown, in that order.
        /// </summary>
        private Task ProcessImportConfiguration(DeviceTestLoadsConfigurationDto dto)
        {
            return _mediator.Send(new GetProposedArticlesImportQuery(dto))
                .Tap(async result => await AddDeviceArticles(result))
                .Tap(result => AppendCombinedArticlesMessages(result.Messages))
                .Tap(result => FinishConfigurationImport(result));
        }

        /// <summary>
        /// An error notification is added only when an article that was part of this import ends up
        /// invalid. The completion dialog is shown in every case.
        /// </summary>
        private void FinishConfigurationImport(ArticlesProposedImportResult result)
        {
            if (Articles.Value.Any(x => result.ToImport.Any(i => i.TestLoadID == (string)x.TestLoadId) && !x.IsValid))
            {
                AddManualNotification(_validationTranslations.ImportArticlesValidationFailed, NotificationSeverity.Error);
            }

            _dialogService.ShowOkDialog(ChangeableString.Create(_translations.AWIInventory),
                                               ChangeableString.Create(_validationTranslations, t => t.ImportCompleted),
                                               ChangeableString.Create(string.Empty));
        }

        /// <summary>
        /// Uses the DTO without images, so the validator receives the article data with no photo
        /// bytes.
        /// </summary>
        private DynamicTestLoadDto GetValidationDynamicTestLoadData()
        {
            return new DynamicTestLoadDto
            {
                Articles = new ReadOnlyCollection<ArticleDto>(Articles.Value.Select(c => c.GetArticleDtoNoImage()).ToList()),
                DeviceSettings = _deviceSettings
            };
        }

        /// <summary>
        /// Groups the messages by error code and keeps one entry per code. For the six listed codes
        /// with several entries, one error is built from the first entry with all attributes
        /// joined. For example, two missing-conveyor errors with attributes A1 and B2 become one
        /// error with the single attribute "A1, B2".
        /// </summary>
        private void AppendCombinedArticlesMessages(ValidationErrorCollection messages)
        {
            var combinedErrorCodes = new[] {
                "ImportNewArticleInvalidDimensionUoM",
                "ImportNewArticleInvalidMassUoM",
                "ImportExistingArticleInvalidMassUoM",
                "ImportArticleMissingTargetConveyors",
                "ImportArticleConflictingTargetConveyors",
                "MultipleArticleCorrectionFactorsFound"};
            var reducedMessages = messages
                .GroupBy(x => x.ErrorCode)
                .Select(g =>
                {
                    var first = g.First();
                    // Codes not in the list keep only their first entry, even when several were
                    // reported.
                    if (!combinedErrorCodes.Contains(g.Key) || g.Count() == 1)
                    {
                        return first;
                    }
                    var combinedAttributes = string.Join(", ", g.SelectMany(x => x.Attributes));
                    return ValidationError.Create(first.PropertyName, first.ErrorMessage, first.ErrorCode, first.AttemptedValue, first.Severity, [combinedAttributes]);
                })
                .ToList();
            Articles.AppendNotifiedResult(ValidationStateBuilder.Zero().AppendErrors(reducedMessages));
        }

        /// <summary>
        /// The first command does not confirm the change. If it fails, the user is asked about the
        /// heaviest article changing, and a yes resends it with true. A no or a second failure
        /// gives false.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            return await ValidationStateBuilder.Pure()
                .Map(unit => _mediator.Send(new ConfirmTestLoadsChangeCommand(false), cancellationToken)
                    .Match(async c => IsValid, async c => {
                        if (_dialogService.ShowYesNoDialog(ChangeableString.Create(_translations.AWIInventory), ChangeableString.Create(_translations, t => t.HeaviestArticleChanged), ChangeableString.Create(string.Empty), ChangeableString.Create(string.Empty)))
                        {
                            return await _mediator.Send(new ConfirmTestLoadsChangeCommand(true), cancellationToken)
                                .Match(_ => IsValid, _ => false)
                                .ConfigureAwait(false);
                        }
                        return false;
                    }))
                .MapIf(isValid => isValid, valid => ValidateRemarksAsync()
                    .Match(remarks =>
                    {
                        // When remarks are valid and every article requires eccentricity
                        // calibration, the remarks are cleared before returning IsValid.
                        if (Articles.Value.All(d => d.RequiresEccentricityCalibration.Value))
                        {
                            _mediator.Send(new RemoveArticleCertificateRemarksCommand(), cancellationToken); //Clear cert remarks when not changing deccs
                        }
                        return IsValid;
                    },
                    state =>
                    {
                        // Invalid remarks open the remarks workspace as a modal. The result is
                        // valid only if the user accepts it, and the workspace is disposed
                        // afterwards.
                        using (var remarksViewModel = _remarksWorkspaceFactory.Create())
                        {
                            return IsValid && _visualizationService.ShowModalWorkspace(remarksViewModel, null, false);
                        }
                    }))
                .Match(r => r, null)
                .ConfigureAwait(false);

            // A missing remarks DTO is replaced by an empty one, so the validator always gets an
            // object.
            async Task<Result<Unit, IValidationState>> ValidateRemarksAsync() =>
                await _mediator.Send(new GetArticleCertificateRemarksQuery(), cancellationToken)
                    .MapIf(dto => dto is null, _ => new ArticleCertificateRemarksDto())
                    .Bind(dto => _remarksDataValidator.ValidateAsync(dto, cancellationToken))
                    .ConfigureAwait(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Undoes the registrations from the constructor before the articles are
                    // released.
                    RemoveNotifiables(Articles);
                    RemoveValidables(Articles);
                    // Goes over a snapshot of the list, unhooking AfterChange so that disposed
                    // articles no longer trigger validation or saving.
                    foreach (var article in Articles.Value.ToList())
                    {
                        RemoveNotifiables(article);
                        article.AfterChange -= ArticleViewModel_AfterChange;
                        article.Dispose();
                    }
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
