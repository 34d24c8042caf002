/*
 * Runs a wizard step that edits one MID options record spread over four child screen elements,
 * three of which (conformity, verifications, software) are validated and saved together. Init
 * loads defaults into every child. It then loads any stored options into the three editable
 * children and validates the combined record. An edit in any of those three rebuilds a
 * MIDOptionsDto from all of them and validates it through the state manager. The outcome is pushed
 * back to each child, and the record is saved with an add-or-update command when it is valid. The
 * _shouldBeUpdated flag records whether the latest edit reached storage, so Accept resends the
 * record only when it did not.
 */
namespace NorreRo.AWICC.Screens.MID.ViewModel
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using CSharpFunctionalExtensions;

    using Castle.Core.Logging;

    using MediatR;

    using NorreRo.AWICC.Master.ViewModel;
    using NorreRo.Common.Application;
    using NorreRo.Engine.ViewModels.Wizard;
    using NorreRo.Engine.Workflow.Screen;

    using PRIRONOR.Certificates.AWICC.Application.Context.MID.Commands;
    using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
    using PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptions;
    using PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptionsDefaults;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.WPF.MVVM;

    public class MIDViewModel : HubValidableStagedWizardViewModel
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly IRequestCourier _requestCourier;
        private readonly MIDTranslations _translations;
        /// <summary>
        /// Validates a whole MIDOptionsDto; RegisterValidationResult then hands its result to the
        /// three validated children.
        /// </summary>
        private readonly IValidatableStateManager<MIDOptionsDto> _stateManager;

        private bool _isDisposed;
        /// <summary>
        /// Starts true, so Accept saves even if no edit has gone through the change handler. It is
        /// cleared only after a successful validate-and-save and set again on the next edit.
        /// </summary>
        private bool _shouldBeUpdated = true;

        public MIDViewModel(IHeaderModel headerModel, ILogger logger, MIDTranslations translations, IRequestCourier courier, IScreenElementFactory screenElementFactory, IValidatableStateManager<MIDOptionsDto> stateManager)
            : base(headerModel, logger, courier, translations, translations?.Title)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _requestCourier = courier ?? throw new ArgumentNullException(nameof(courier));
            // The base call above read translations?.Title, so a null translations does not fail
            // on that member access; it is rejected here instead.
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));

            // The string keys select which element the factory builds. The tests element is
            // created here but is neither added as a validable nor subscribed to changes.
            this.MIDTestsViewModel = screenElementFactory.CreateElement<MIDTestsViewModel>("MID-TESTS");
            this.MIDVerificationsViewModel = screenElementFactory.CreateElement<MIDVerificationsViewModel>("MID-VERIFICATIONS");
            this.MIDSoftwareViewModel = screenElementFactory.CreateElement<MIDSoftwareViewModel>("MID-SOFTWARE");
            this.MIDConformityViewModel = screenElementFactory.CreateElement<MIDConformityViewModel>("MID-CONFORMITY");

            // The same three children must be passed to RemoveValidables in Dispose.
            AddValidables(this.MIDVerificationsViewModel, this.MIDSoftwareViewModel, this.MIDConformityViewModel);

            // All three validated children share one handler, so an edit in any of them
            // revalidates and saves the whole record, not only that child's part.
            this.MIDConformityViewModel.ElementChanged += MIDConformityViewModel_ElementChanged;
            this.MIDSoftwareViewModel.ElementChanged += MIDConformityViewModel_ElementChanged;
            this.MIDVerificationsViewModel.ElementChanged += MIDConformityViewModel_ElementChanged;
        }
        public MIDConformityViewModel MIDConformityViewModel { get; }

        public MIDSoftwareViewModel MIDSoftwareViewModel { get; }

        public MIDTestsViewModel MIDTestsViewModel { get; }

        public MIDVerificationsViewModel MIDVerificationsViewModel { get; }

        /// <summary>
        /// The flag is set before anything can fail, so a rejected validation or a failed save
        /// leaves Accept to save again. The command is sent only after validation passes, and the
        /// flag clears only after the command succeeds.
        /// </summary>
        private async void MIDConformityViewModel_ElementChanged(object sender, ElementChangedEventArgs e)
        {
            _shouldBeUpdated = true;
            await ValidationStateBuilder.Pure(this.CreateDto())
                .Check(dto => this.ValidateDataAndSetStateAsync(dto, default(CancellationToken)))
                .Check(dto => _requestCourier.Send(new AddOrUpdateMIDOptionsCommand(dto)))
                .Tap(_ => _shouldBeUpdated = false)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Example: if the last edit saved successfully, the flag is false and Accept returns true
        /// with no request. Otherwise it sends the current DTO without revalidating it and returns
        /// whether the send succeeded.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            if (_shouldBeUpdated)
            {
                var result = await _requestCourier.Send(new AddOrUpdateMIDOptionsCommand(this.CreateDto())).ConfigureAwait(false);
                return result.IsSuccess;
            }

            return await Task.FromResult(true).ConfigureAwait(false);
        }

        /// <summary>
        /// Order matters here. Children receive the defaults first, stored values then overwrite
        /// them through SetValues, and validation runs last on the combined DTO. If the defaults
        /// query fails, the children are not initialised and the stored-options query is not sent.
        /// A null stored result skips SetValues and leaves the defaults in place. base.Init runs
        /// afterwards in every case.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            await _requestCourier.Send(new GetMIDOptionsDefaultsQuery(), cancellationToken)
                .Tap(this.MIDConformityViewModel.Init)
                .Tap(this.MIDVerificationsViewModel.Init)
                .Tap(this.MIDSoftwareViewModel.Init)
                .Tap(() => this.MIDTestsViewModel.Init(cancellationToken))
                .Map(_ => _requestCourier.Send(new GetMIDOptionsQuery(), cancellationToken)
                    .TapIf(mid => mid != null, mid =>
                    {
                        this.MIDConformityViewModel.SetValues(mid.Conformity);
                        this.MIDVerificationsViewModel.SetValues(mid.Verifications);
                        this.MIDSoftwareViewModel.SetValues(mid.Software);
                    }))
                .Tap(() => this.ValidateDataAndSetStateAsync(this.CreateDto(), cancellationToken))
                .ConfigureAwait(false);

            await base.Init(cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Finally passes the result, success or failure, through RegisterValidationResult, so each
        /// validated child sees it before the caller does.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> ValidateDataAndSetStateAsync(MIDOptionsDto dto, CancellationToken cancellationToken)
        {
            return await _stateManager.ValidateWithObjectStateEvaluation(dto, cancellationToken)
                .Finally(this.RegisterValidationResult)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Gives the same whole-record result to each of the three validated children. It returns
        /// that result unchanged so the method fits inside Finally.
        /// </summary>
        private Result<Unit, IValidationState> RegisterValidationResult(Result<Unit, IValidationState> res)
        {
            this.MIDConformityViewModel.RegisterValidationResult(res);
            this.MIDVerificationsViewModel.RegisterValidationResult(res);
            this.MIDSoftwareViewModel.RegisterValidationResult(res);

            return res;
        }

        /// <summary>
        /// Builds a new DTO from each child's current values on every call, so it reflects edits
        /// made just before the call.
        /// </summary>
        private MIDOptionsDto CreateDto()
        {
            return new MIDOptionsDto
            {
                Conformity = this.MIDConformityViewModel.CreateDto(),
                Verifications = this.MIDVerificationsViewModel.CreateDto(),
                Software = this.MIDSoftwareViewModel.CreateDto()
            };
        }

        /// <summary>
        /// The _isDisposed guard removes the validables only once, even when Dispose is called
        /// repeatedly. base.Dispose still runs on each call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(this.MIDVerificationsViewModel, this.MIDSoftwareViewModel, this.MIDConformityViewModel);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
