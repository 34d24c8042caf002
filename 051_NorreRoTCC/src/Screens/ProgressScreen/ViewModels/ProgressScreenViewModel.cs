namespace NorreRo.TCC.Screens.ProgressScreen.ViewModels
{
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Common.Domain.Titrators.TestProgress.Events;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Services;
using NorreRo.TCC.Screens.ProgressScreen.Factories;
using NorreRo.TCC.Screens.ProgressScreen.Extensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.TCC.Application.TestProgress.Commands;
using PRIRONOR.Certificates.TCC.Application.TestProgress.Queries;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.WPF.MVVM;
/// <summary>
/// Представляет модель представления для диалогового окна "Прогресс".
/// </summary>
public partial class ProgressScreenViewModel : HubValidableWizardViewModel, IWizardCanSuspend
{
    #region Private fields
    private readonly IRequestCourier _courier;
    private readonly IAnyEventSubscriptionManager _subscriptionManager;
    private readonly ITestViewModelFactory _testFactory;
    /// <summary>
    /// Stays false until the first ProgressStateChangedEvent arrives, so the step is not valid
    /// before the tests report that they are finished.
    /// </summary>
    private bool _isValid;
    /// <summary>
    /// Stays false until a progress event allows suspending.
    /// </summary>
    private bool _canSuspend;
    /// <summary>
    /// Makes repeated Dispose calls skip the cleanup block, so tests and the actions provider are
    /// released only once.
    /// </summary>
    private bool _isDisposed;
    /// <summary>
    /// Set by the first Init: a device test's run hands the screen back to the master, which initializes the page it
    /// shows, and the screen keeps the subscriptions and rows it has.
    /// </summary>
    private bool _isInitialized;
    #endregion

    #region Constructors & Destructors
    /// <summary>
    /// Инициализация нового экземпляра <see cref="ProgressScreenViewModel"/> класса.
    /// </summary>
    /// <param name="courier">
    /// Курьер запросов.
    /// </param>
    /// <param name="logger">
    /// Логгер.
    /// </param>
    /// <param name="translation">
    /// Переводы.
    /// </param>
    /// <param name="subscriptionManager">
    /// Менеджер подписок на события.
    /// </param>
    /// <param name="testFactory">
    /// Фабрика тестов.
    /// </param>
    /// <param name="dialogService">
    /// Сервис диалогов.
    /// </param>
    public ProgressScreenViewModel(
        IRequestCourier courier,
        ILogger logger,
        ProgressScreenTranslations translation,
        IAnyEventSubscriptionManager subscriptionManager,
        ITestViewModelFactory testFactory,
        IDialogService dialogService)
        : base(logger, translation)
    {
        this._courier = courier ?? throw new ArgumentNullException(nameof(courier));
        this._subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
        this._testFactory = testFactory ?? throw new ArgumentNullException(nameof(testFactory));

        // The actions provider gets the same courier, subscription manager and translations as
        // this view model.
        this.ActionsProvider = new TestActionsProvider(courier, logger, subscriptionManager, dialogService, translation);
        // Both collections are created here rather than in Init, so bindings and Dispose find
        // empty collections even if Init never runs or fails.
        this.TestsAsFound = new ObservableCollection<ITestViewModel>();
        this.TestsAsLeft = new ObservableCollection<ITestViewModel>();
    }
    #endregion

    #region Properties
    /// <inheritdoc />
    public override bool IsValid => this._isValid && base.IsValid;

    /// <inheritdoc />
    public bool CanSuspend => this._canSuspend;

    /// <summary>
    /// Возвращает или задает коллекцию тестов, изначально требуемых при калибровке.
    /// </summary>
    public ObservableCollection<ITestViewModel> TestsAsFound { get; private set; }

    /// <summary>
    /// Возвращает или задает коллекцию тестов, добавленных при калибровке.
    /// </summary>
    public ObservableCollection<ITestViewModel> TestsAsLeft { get; private set; }

    /// <summary>
    /// Возвращает поставщика действий для страницы тестов.
    /// </summary>
    public TestActionsProvider ActionsProvider { get; }
    #endregion

    #region Methods
    /// <inheritdoc />
    protected override async Task Init(CancellationToken cancellationToken)
    {
        if (this._isInitialized)
        {
            return;
        }

        this._isInitialized = true;
        // Subscribing comes before building the context and loading tests, so progress and removal
        // events raised during loading already reach this view model.
        this._subscriptionManager.Subscribe<ProgressStateChangedEvent>(this, this.OnProgressChanged);
        this._subscriptionManager.Subscribe<AsLeftTestsRemovedEvent>(this, this.OnTestsAsLeftRemoved);

        // The provider is initialized before it is registered as notifiable.
        await this.ActionsProvider.Initialize(cancellationToken).ConfigureAwait(true);
        this.AddNotifiables(this.ActionsProvider);

        // The context must exist before the tests are queried. Check runs InitializeData only when
        // context creation succeeded. On failure Init still completes, no tests are loaded and the
        // failure result is dropped here.
        var result = await this.CreateContext(cancellationToken)
            .ConfigureAwait(true);
        await result.Check(_ =>
                this.InitializeData(cancellationToken))
            .ConfigureAwait(true);
    }

    /// <summary>
    /// Вызывается при изменении прогресса какого либо теста.
    /// </summary>
    /// <param name="event">
    /// Событие, описывающее состояние.
    /// </param>
    /// <param name="token">
    /// Токен прерывания операции.
    /// </param>
    /// <returns>
    /// Задача выполнения.
    /// </returns>
    protected Task OnProgressChanged(ProgressStateChangedEvent @event, CancellationToken token)
    {
        if (@event == null)
        {
            throw new ArgumentNullException(nameof(@event));
        }

        // Each event overwrites both flags, so they reflect only the most recent event.
        this._isValid = @event.AreTestsFinished;
        this._canSuspend = @event.CanSuspendProgress;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Вызывается при удалении тестов, добавленных при калибровке.
    /// </summary>
    /// <param name="event">
    /// Событие, описывающее состояние.
    /// </param>
    /// <param name="token">
    /// Токен прерывания операции.
    /// </param>
    /// <returns>
    /// Задача выполнения.
    /// </returns>
    protected Task OnTestsAsLeftRemoved(AsLeftTestsRemovedEvent @event, CancellationToken token)
    {
        if (@event == null)
        {
            throw new ArgumentNullException(nameof(@event));
        }

        // ToList snapshots the ids before the collection is changed. First throws
        // InvalidOperationException if an id has no matching test. Each test is removed from the
        // list, then disposed, then unregistered as notifiable.
        @event.AsLeftTestsToRemove.ToList()
            .ForEach(id =>
            {
                var removable = this.TestsAsLeft.First(t => t.GetTestId() == id);
                this.TestsAsLeft.Remove(removable);
                removable.Dispose();
                this.RemoveNotifiables(removable);
            });

        return Task.CompletedTask;
    }

    /// <inheritdoc />
    protected override async Task<bool> Accept(CancellationToken cancellationToken)
    {
        // The step is accepted only when CreateData succeeds. A failed result rejects it without
        // throwing.
        var result = await this.CreateData(cancellationToken)
            .ConfigureAwait(true);

        return result.IsSuccess;
    }

    /// <summary>
    /// Инициализирует данные контекста.
    /// </summary>
    /// <param name="cancellationToken">
    /// Токен прерывания операции.
    /// </param>
    /// <returns>
    /// Задача выполнения.
    /// </returns>
    protected async Task<Result<Unit, IValidationState>> InitializeData(CancellationToken cancellationToken)
    {
        var result = await this._courier.SendQueryAsync<GetTestsQuery, GetTestsQueryResponse>(new GetTestsQuery(), cancellationToken)
            .ConfigureAwait(true);

        // AddTests runs only on a successful response. Mapping to Unit leaves callers with just
        // success or the validation state.
        var checkResult = await result.Tap(response => this.AddTests(response, cancellationToken))
            .ConfigureAwait(true);

        return checkResult.Map(_ => Unit.Value);
    }

    /// <summary>
    /// Добавляет тесты для окна прогресса в связи с выбранным списком.
    /// </summary>
    /// <param name="response">
    /// Ответ на запрос получения списка тестов.
    /// </param>
    /// <param name="cancellationToken">
    /// Токен прерывания операции.
    /// </param>
    /// <returns>
    /// Задача выполнения.
    /// </returns>
    protected Task AddTests(GetTestsQueryResponse response, CancellationToken cancellationToken)
    {
        if (response == null)
        {
            throw new ArgumentNullException(nameof(response));
        }

        // Clearing first makes a repeated load replace the lists instead of appending duplicates.
        this.TestsAsFound.Clear();
        this.TestsAsLeft.Clear();

        var allTests = response.DeviceTests
            .Select(this._testFactory.CreateTestViewModel)
            .ToArray();

        // Each Initialize is started but not awaited, so AddTests returns before the tests finish
        // initializing.
        allTests.ForEach(async test => await test.Initialize(cancellationToken).ConfigureAwait(true));

        // Tests are split by stage. A test with any other stage lands in neither collection and is
        // not registered as notifiable.
        this.TestsAsFound.AddRange(allTests.Where(t => t.Stage == TestStage.AsFound));
        this.TestsAsLeft.AddRange(allTests.Where(t => t.Stage == TestStage.AsLeft));

        var notifiables = this.TestsAsFound.Concat(this.TestsAsLeft).ToArray();
        this.AddNotifiables(notifiables);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Создает контекст тестов.
    /// </summary>
    /// <param name="cancellationToken">
    /// Токен прерывания операции.
    /// </param>
    /// <returns>
    /// Задача выполнения.
    /// </returns>
    protected async Task<Result<Unit, IValidationState>> CreateContext(CancellationToken cancellationToken)
    {
        // A new Guid is made on every call, so each context request carries its own id.
        var result = await this._courier.SendCommand<CreateTestProgressContextCommand, Result<Unit, IValidationState>>(new CreateTestProgressContextCommand(), cancellationToken)
            .ConfigureAwait(true);

        return result;
    }
    #endregion

    #region Implemented interfaces
    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        if (!this._isDisposed)
        {
            if (disposing)
            {
                // Unsubscribing comes first so event handlers no longer touch the collections
                // while they are being torn down.
                this._subscriptionManager.UnsubscribeAllSubscriptions(this);
                this.TestsAsFound?.ForEach(test => test.Dispose());
                this.TestsAsLeft?.ForEach(test => test.Dispose());
                this.ActionsProvider.Dispose();
                this.RemoveNotifiables(this.ActionsProvider);

                // The collections are still filled at this point, so the same tests that were
                // disposed above are unregistered.
                var notifiables = this.TestsAsFound.Concat(this.TestsAsLeft).ToArray();
                this.RemoveNotifiables(notifiables);
            }

            this._isDisposed = true;
        }

        // The base cleanup always runs, even on a repeated call.
        base.Dispose(disposing);
    }
    #endregion
}
}
