/*
 * Runs the final step of a certificate wizard. Init sends commands and queries through the request
 * courier to calculate uncertainties, find out whether as-found and as-left tests exist, fill the
 * list of certificate statements, set up the remark elements and check the temperature range.
 * CreateSummaryDto collects the user's choices into a CertificateSummaryDto. That DTO is validated
 * whenever the selected statement changes, and Accept sends it before the certificate completion
 * command. Init writes flags (test existence and whether each remark element exists) that Accept
 * and CreateSummaryDto read later, so Init has to run before Accept. Dispose detaches the
 * statement handler and hands the element view models back to the factory.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using ISFS.Core;
using MediatR;
using NorreRo.AWICC.ScreenElements.ViewModel;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetAnyTestExists;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.SetCertificateSummary;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.SetTemperatureExceedAvailableRange;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetCertificateStatements;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetMIDSelectionInfo;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPrintoutSelectionInfo;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetTemperatureExceedAvailableRange;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificationCompletion.Commands;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetArticleCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetMathodSelectionCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.Uncertainties.Commands.CalculateUncertainties;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.FinalScreen.ViewModel
{
    public class FinalScreenViewModel : HubValidableWizardViewModel
    {
        /// <summary>
        /// Makes Dispose idempotent. The cleanup inside the disposing branch runs at most once, but
        /// base.Dispose is still called on every call.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Carries every command and query in this class. Its results are chained through
        /// ValidationStateBuilder, and each step's outcome decides how the chain continues.
        /// </summary>
        private readonly IRequestCourier _courier;
        private readonly IScreenElementFactory _screenElementFactory;

        public ArticleCertificateRemarksElementViewModel ArticleCertificateRemarksElementViewModel { get; private set; }
        public MethodSelectionCertificateRemarksElementViewModel MethodSelectionCertificateRemarksElementViewModel { get; private set; }
        public FinalScreenOptionalRemarksViewModel FinalScreenOptionalRemarksViewModel { get; private set; }
        public FinalScreenActionDatesViewModel FinalScreenActionDatesViewModel { get; private set; }
        public ViewModelPropertyEx<string> Comments { get; }
        public ViewModelPropertyEx<bool> DeviceNotTestedForEccentricity { get; }
        public ViewModelPropertyEx<int> CommentsCharactersLeftCounter { get; }
        /// <summary>
        /// Set in Init only when the matching remarks query returns non-null. Accept reads it to
        /// decide whether to save the corresponding element.
        /// </summary>
        public bool MethodSelectionRemarksExists { get; private set; }
        public bool ArticleRemarksExists { get; private set; }
        public bool MIDSelected { get; private set; }
        public bool BeltSpeedDeviationExceedsTolerance { get;  private set; }

        /// <summary>
        /// Validates the summary DTO. ValidateAsync attaches the outcome to the
        /// CertificateStatements property.
        /// </summary>
        private readonly IDataValidator<CertificateSummaryDto> _dataValidator;
        private readonly FinalScreenTranslations _translations;
        private readonly FinalScreenCertificateStatementTranslations _statementTranslations;
        /// <summary>
        /// Written in Init from the as-found and as-left test-existence queries. Both values go
        /// into the statements query and into every summary DTO, so they stay false until Init has
        /// run those queries.
        /// </summary>
        private bool _asFoundTestExists;
        private bool _asLeftTestExists;
        public ViewModelPropertyEx<ObservableCollection<ChangeableOptionItem<string>>> CertificateStatements { get; private set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> CertificateStatement { get; private set; } 
        public ViewModelPropertyEx<bool> ProvideCustomerMIDAssessment { get; }
        public ViewModelPropertyEx<bool> DisplayBeltSpeedWarning { get; }

        public FinalScreenViewModel(
            ILogger logger,
            FinalScreenTranslations translations,
            FinalScreenCertificateStatementTranslations statementTranslations,
            IRequestCourier courier,
            IScreenElementFactory screenElementFactory,
            IDataValidator<CertificateSummaryDto> dataValidator)
            : base(logger, translations)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _statementTranslations = statementTranslations ?? throw new ArgumentNullException(nameof(statementTranslations));

            // The element view models come from the factory by string key. Only the two remarks
            // elements are returned to the factory in Dispose.
            ArticleCertificateRemarksElementViewModel =
                screenElementFactory.CreateElement<ArticleCertificateRemarksElementViewModel>("DYNAMIC-TEST-LOAD-CERTIFICATE-REMARKS");

            MethodSelectionCertificateRemarksElementViewModel =
                screenElementFactory.CreateElement<MethodSelectionCertificateRemarksElementViewModel>("METHOD-SELECTION-CERTIFICATE-REMARKS");

            FinalScreenOptionalRemarksViewModel =
                screenElementFactory.CreateElement<FinalScreenOptionalRemarksViewModel>("FINAL-OPTIONAL-REMARKS");

            FinalScreenActionDatesViewModel =
                screenElementFactory.CreateElement<FinalScreenActionDatesViewModel>("FINAL-PERFORMED-DATES");
            
            Comments = new ViewModelPropertyEx<string>("Comments", _translations, ViewModelPropertyOptions.SetOnlyFromConsumer);
            DeviceNotTestedForEccentricity = new ViewModelPropertyEx<bool>("DeviceNotTestedForEccentricity", _translations, ViewModelPropertyOptions.SetOnlyFromConsumer);
            CommentsCharactersLeftCounter = new ViewModelPropertyEx<int>("CommentsCharactersLeftCounter", _translations, ViewModelPropertyOptions.SetOnlyFromConsumer);

            CertificateStatements = new ViewModelPropertyEx<ObservableCollection<ChangeableOptionItem<string>>>(nameof(CertificateStatement), _statementTranslations,
                ViewModelPropertyOptions.SetOnlyFromConsumer)
            { Value = new ObservableCollection<ChangeableOptionItem<string>>() };

            CertificateStatement = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(CertificateStatement), _statementTranslations, ViewModelPropertyOptions.SetOnlyFromConsumer);
            ProvideCustomerMIDAssessment = new ViewModelPropertyEx<bool>(nameof(ProvideCustomerMIDAssessment), _statementTranslations, ViewModelPropertyOptions.SetOnlyFromConsumer);
            DisplayBeltSpeedWarning = new ViewModelPropertyEx<bool>(nameof(DisplayBeltSpeedWarning), _statementTranslations, ViewModelPropertyOptions.SetOnlyFromConsumer);
            // Registers the two remarks elements, the statement list property and the action-dates
            // element as validables, so their validity counts toward this screen's validation.
            AddValidables(MethodSelectionCertificateRemarksElementViewModel, ArticleCertificateRemarksElementViewModel, CertificateStatements, FinalScreenActionDatesViewModel);
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {

            // The steps run in order: the optional remark saves, the action dates, the summary,
            // and finally the completion command. A remarks save returning false is turned into a
            // failing Zero state, and a true result becomes Pure. The summary DTO is built when
            // its step runs, so it reflects the values at accept time.
            var result = await ValidationStateBuilder.Pure()
                .CheckIf(ArticleRemarksExists, async _ => await ArticleCertificateRemarksElementViewModel.Save(cancellationToken).ConfigureAwait(false) ? ValidationStateBuilder.Pure() : ValidationStateBuilder.Zero())
                .CheckIf(MethodSelectionRemarksExists, async _ => await MethodSelectionCertificateRemarksElementViewModel.Save(cancellationToken).ConfigureAwait(false) ? ValidationStateBuilder.Pure() : ValidationStateBuilder.Zero())
                .Check(_ => FinalScreenActionDatesViewModel.Save(cancellationToken))
                .Check(_ => _courier.Send(new SetCertificateSummaryCommand(CreateSummaryDto()), cancellationToken))
                .Check(_ =>  _courier.Send(new CompleteCertificateCommand(), cancellationToken))
                .ConfigureAwait(false);

            // The wizard accepts the screen only if the whole chain ends in success.
            return result.IsSuccess;
        }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            // The uncertainty calculation runs first, before any test-existence or statement data
            // is loaded. The action-dates element is initialized with Tap right after it.
            await ValidationStateBuilder.Pure()
                .Check(_ => _courier.Send(new CalculateUncertaintiesCommand(), cancellationToken))
                .Tap(_ => FinalScreenActionDatesViewModel.Initialize(cancellationToken))
                .Check(_ => _courier.Send(new GetAnyTestExistsQuery(CertificateStage.AsFound.Name), cancellationToken)
                    .Tap(asFoundExists => _asFoundTestExists = asFoundExists)
                    .Bind(asFoundExists => _courier.Send(new GetAnyTestExistsQuery(CertificateStage.AsLeft.Name), cancellationToken))
                    .Tap(asLeftExists => _asLeftTestExists = asLeftExists)
                    .Bind(asLeftExists => _courier.Send(new GetCertificateStatementsQuery(_asFoundTestExists, _asLeftTestExists), cancellationToken))
                    .Tap(s =>
                    {
                        CertificateStatements.Value.Clear();
                        // Each available statement becomes an option keyed by its value, with a
                        // label looked up in the statement translations by that same key. The
                        // negated Locked flag is passed as the third argument.
                        CertificateStatements.Value.AddRange(s.AvailableStatements.Select(x =>
                            new ChangeableOptionItem<string>(x.Value, ChangeableString.Create(_statementTranslations, t => t.GetByKey(x.Value)), !x.Locked)));
                    })
                    .Tap(s => CertificateStatement.SetValue(CertificateStatements.Value.FirstOrDefault(x => x.Value == s.SelectedStatement), ValueChangeEvents.SetValue))
                    .AsUnit())
                .Check(_ => _courier.Send(new GetArticleCertificateRemarksQuery(), cancellationToken)
                    .CheckIf(remarks => remarks != null,
                        remarks => ValidationStateBuilder.Pure(ArticleCertificateRemarksElementViewModel.Initialize(cancellationToken))
                            .Tap(() => ArticleRemarksExists = true))
                    .AsUnit())
                .Check(_ => _courier.Send(new GetMethodSelectionCertificateRemarksQuery(), cancellationToken)
                    .CheckIf(remarks => remarks != null,
                        remarks => ValidationStateBuilder.Pure(MethodSelectionCertificateRemarksElementViewModel.Initialize(cancellationToken))
                            .Tap(() => MethodSelectionRemarksExists = true))
                    .AsUnit())
                .Check(_ => _courier.Send(new SetTemperatureExceedAvailableRangeCommand(), cancellationToken)
                    .Bind(unit => _courier.Send(new GetTemperatureExceedAvailableRangeQuery(), cancellationToken))
                    .TapIf(exceeds => exceeds, exceeds => AddManualNotification(ChangeableString.Create(_translations, t => t.TemperatureRangeExceededExpectedValue), NotificationSeverity.Error))
                    .AsUnit())
                .Tap(_ => _courier.Send(new GetPrintoutSelectionInfoQuery(), cancellationToken)
                    .Tap(res =>
                    {
                        MIDSelected = res.IsMIDSelected;
                        BeltSpeedDeviationExceedsTolerance = res.IsDREPBeltSpeedDeviationExceedsTolerance;
                    }))
                .Tap(_ => ValidateAsync(cancellationToken))
                .ConfigureAwait(false);

            // Subscribed only after the Init chain finishes. The statement selected inside the
            // chain therefore does not trigger this handler, and later user changes do.
            CertificateStatement.AfterChange += CertificateStatements_AfterChange;
        }

        /// <summary>
        /// Re-validates the whole summary each time the selected statement changes. No cancellation
        /// token is passed.
        /// </summary>
        private async void CertificateStatements_AfterChange(object sender, AfterChangeEventArgs e)
        {
            await ValidateAsync().ConfigureAwait(false);
        }

        private async Task ValidateAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The DTO is rebuilt from the current screen state on every call. Finally registers
            // the result on CertificateStatements whatever the outcome, so validation messages
            // appear against the statement list.
            await _dataValidator.ValidateAsync(CreateSummaryDto(), cancellationToken)
                .Finally(CertificateStatements.RegisterValidatedResult)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Accept and ValidateAsync both call this method, so both see the same snapshot shape. The
        /// null-conditional chain keeps it from throwing when no statement is selected.
        /// </summary>
        private CertificateSummaryDto CreateSummaryDto()
        {
            return new CertificateSummaryDto
            {
                CertificateStatement = CertificateStatement?.Value?.Value,
                OptionalRemarks = FinalScreenOptionalRemarksViewModel.CreateDto(),
                AsFoundTestExists = _asFoundTestExists,
                AsLeftTestExists = _asLeftTestExists,
                Comments = Comments.Value,
                ProvideCustomerMIDAssessment = ProvideCustomerMIDAssessment.Value,
                DisplayBeltSpeedWarning = DisplayBeltSpeedWarning.Value
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Detaching the handler keeps a later statement change from validating a
                    // disposed view model.
                    CertificateStatement.AfterChange -= CertificateStatements_AfterChange;
                    RemoveValidables(ArticleCertificateRemarksElementViewModel, MethodSelectionCertificateRemarksElementViewModel, CertificateStatements);
                    _screenElementFactory.ReleaseElement(ArticleCertificateRemarksElementViewModel);
                    _screenElementFactory.ReleaseElement(MethodSelectionCertificateRemarksElementViewModel);
                }
                _isDisposed = true;
            }
            // Runs on every call, including repeated and finalizer-path calls, so the base class
            // applies its own disposal rules.
            base.Dispose(disposing);
        }
    }
}
