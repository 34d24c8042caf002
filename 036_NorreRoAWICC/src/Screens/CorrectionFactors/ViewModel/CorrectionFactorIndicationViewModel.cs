/*
 * Holds the view model for one correction factor row, with its weight, as found, as left and
 * recommended factor. The constructor copies the incoming DTO, builds the numeric properties,
 * loads them through RegisterValidatedResult and only then subscribes to ElementChanged. After
 * that, every element change sends an add-or-update command for the stored lane and conveyor and
 * keeps the returned Id. It then reloads the row, or falls back to a calculated recommended
 * factor, registers the outcome on the properties and tells the observer. SetState applies lock
 * and button flags from a DTO, CompareTo orders rows by weight, and Dispose detaches the handler
 * and the observer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.Conditions.Types;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.AddOrUpdateCorrectionFactorIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCalculatedRecommendedIndicationFactor;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactorIndication;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.CorrectionFactors.ViewModel
{
    public class CorrectionFactorIndicationViewModel : HubValidableModel, ICorrectionFactorIndicationObservable, ICorrectionIndication, IComparable
    {
        private readonly IRequestCourier _requestCourier;
        /// <summary>
        /// This is not readonly because Dispose sets it to null, which turns later notifications
        /// into no-ops.
        /// </summary>
        private ICorrectionFactorIndicationObserver _indicationObserver;
        private readonly CorrectionFactorTranslations _correctionFactorTranslations;

        /// <summary>
        ///     The flag to check the disposed already called
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// These are fixed at construction and address every command and query this row sends.
        /// </summary>
        private int _laneNumber;
        private int _convetorNumber;
        private string _certificateStage;

        public string ArticleDescription { get; set; }

        public string ArticleId { get; }

        public ViewModelProperty<bool> AsLeftRequired { get; } =
            new ViewModelProperty<bool>(ViewModelPropertyOptions.SuppressNotification);

        public ViewModelProperty<bool> IsMatchingMatrixIndication { get; } =
            new ViewModelProperty<bool>(ViewModelPropertyOptions.SuppressNotification);

        public NumericDecimalViewModelPropertyEx Weight { get; }
        public NumericDecimalViewModelPropertyEx AsFound { get; }
        public NumericDecimalViewModelPropertyEx RecommendedCorrectionFactor { get; }
        public NumericDecimalViewModelPropertyEx AsLeft { get; }

        public ViewModelPropertyEx<Guid> Id { get; }

        public ViewModelProperty<bool> ClearAsLeftEnabled { get; } =
            new ViewModelProperty<bool>(ViewModelPropertyOptions.SuppressNotification);

        public ViewModelProperty<bool> FillAsLeftEnabled { get; } =
            new ViewModelProperty<bool>(ViewModelPropertyOptions.SuppressNotification);

        public ViewModelProperty<bool> RemoveIndicationEnabled { get; } =
            new ViewModelProperty<bool>(ViewModelPropertyOptions.SuppressNotification);

        /// <summary>
        /// The checks run in order, so if several arguments are null, requestCourier is reported
        /// first. laneNumber, conveyorNumber and certificateStage are not checked.
        /// </summary>
        public CorrectionFactorIndicationViewModel(IRequestCourier requestCourier, int laneNumber, int conveyorNumber,
            string certificateStage,
            CorrectionFactorTranslations translation,
            CorrectionFactorIndicationDto correctionFactorIndication,
            ICorrectionFactorIndicationObserver indicationObserver, ILogger logger) : base(logger, translation, null)
        {
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            _correctionFactorTranslations = translation ?? throw new ArgumentNullException(nameof(translation));
            _indicationObserver = indicationObserver ?? throw new ArgumentNullException(nameof(indicationObserver));

            if (correctionFactorIndication == null)
            {
                throw new ArgumentNullException(nameof(correctionFactorIndication));
            }

            // For example, ArticleId "A12" and ArticleName "Flour" give "A12: Flour".
            ArticleDescription = $"{correctionFactorIndication.ArticleId}: {correctionFactorIndication.ArticleName}";
            ArticleId = correctionFactorIndication.ArticleId;
            AsLeftRequired.Value = correctionFactorIndication.AsLeftRequired;
            IsMatchingMatrixIndication.Value = correctionFactorIndication.IsMatchingMatrixIndication;
            _laneNumber = laneNumber;
            _convetorNumber = conveyorNumber;
            _certificateStage = certificateStage;

            AsFound = new NumericDecimalViewModelPropertyEx(nameof(AsFound), translation, 7,
                ViewModelPropertyOptions.SuppressNotification);
            AsLeft = new NumericDecimalViewModelPropertyEx(nameof(AsLeft), translation, 7,
                ViewModelPropertyOptions.SuppressNotification);
            Weight = new NumericDecimalViewModelPropertyEx(nameof(Weight), translation, 1,
                ViewModelPropertyOptions.SuppressNotification);
            RecommendedCorrectionFactor =
                new NumericDecimalViewModelPropertyEx(nameof(RecommendedCorrectionFactor), translation,
                    7,
                    ViewModelPropertyOptions.SuppressNotification);
            Id = new ViewModelPropertyEx<Guid>(nameof(Id), translation,
                ViewModelPropertyOptions.SuppressNotification);

            // Runs the incoming DTO through the same mapping used after each refresh, so the Id
            // and numeric properties start from its values.
            ValidationStateBuilder.Pure(correctionFactorIndication)
                .Check(dto => RegisterValidatedResult(dto));

            // The handler is attached only after the initial registration, so loading the DTO
            // cannot send a save command.
            ElementChanged += Indication_AfterValueChange;
            // The four numeric properties take part in validation, and Id is not added.
            AddValidables(Weight, AsFound, AsLeft, RecommendedCorrectionFactor);
        }

        /// <summary>
        /// Chains the work in order: send the current values, store the new Id on success, then
        /// refresh the row and notify the observer. The two Finally steps run whether the command
        /// succeeded or failed.
        /// </summary>
        private void Indication_AfterValueChange(object sender, ElementChangedEventArgs e)
        {
            _requestCourier
                .Send(new AddOrUpdateCorrectionFactorIndicationCommand(_laneNumber, _convetorNumber,
                    GetCorrectionFactorIndication()))
                .Tap(newId => Id.SetValue(newId))
                .Finally(res => RefreshIndication(res.AsUnit()))
                .Finally(_ => NotifyIndicationChanged());
        }

        /// <summary>
        /// On success, re-reads the row by lane, conveyor and Id. If the incoming result or that
        /// query fails, it asks for a recommended factor calculated from Weight, with null weight
        /// sent as 0, and sets it on success. The original failure is still what gets registered
        /// and returned.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> RefreshIndication(Result<Unit, IValidationState> res) =>
        await res.Bind(
                    c => _requestCourier.Send(new GetCorrectionFactorIndicationQuery(_laneNumber, _convetorNumber, Id.Value)))
                .TapError(_ => _requestCourier.Send(new GetCalculatedRecommendedIndicationFactorQuery(Weight.Value.GetValueOrDefault())).Tap(crcf => RecommendedCorrectionFactor.SetValue(crcf)))
                .Finally(RegisterValidatedResult)
                .AsUnit()
                .ConfigureAwait(false);

        /// <summary>
        /// Only RecommendedCorrectionFactor turns null into 0. The other numeric values stay
        /// nullable inside Lockable. The enable flags used by SetState are not sent.
        /// </summary>
        public CorrectionFactorIndicationDto GetCorrectionFactorIndication()
        {
            return new CorrectionFactorIndicationDto
            {
                Id = Id,
                AsFoundValue = new PRIRONOR.Certificates.Shared.Types.Lockable<Numeric?>(
                    Numeric.Create(AsFound.Value)),
                AsLeftValue = new PRIRONOR.Certificates.Shared.Types.Lockable<Numeric?>(
                    Numeric.Create(AsLeft.Value)),
                RecommendedCorrectionFactor =
                    Numeric.Create(RecommendedCorrectionFactor.Value.GetValueOrDefault()),
                Weight = new PRIRONOR.Certificates.Shared.Types.Lockable<Numeric?>(
                    Numeric.Create(Weight.Value)),
                CertificateStage = _certificateStage,
                AsLeftRequired = AsLeftRequired.Value,
                IsMatchingMatrixIndication = IsMatchingMatrixIndication.Value
            };
        }

        /// <summary>
        /// Maps each DTO member onto its property and returns the same result unchanged, so it can
        /// sit inside Check and Finally chains.
        /// </summary>
        public Result<CorrectionFactorIndicationDto, IValidationState>
            RegisterValidatedResult(Result<CorrectionFactorIndicationDto, IValidationState> result)
        {
            Id.RegisterValidatedResult(result, c => c.Id);
            Weight.RegisterNumericValidatedResult(result, c => c.Weight.Value);
            AsFound.RegisterNumericValidatedResult(result, c => c.AsFoundValue.Value);
            AsLeft.RegisterNumericValidatedResult(result, c => c.AsLeftValue.Value);
            RecommendedCorrectionFactor.RegisterNumericValidatedResult(result, c => c.RecommendedCorrectionFactor);
            return result;
        }

        /// <summary>
        /// The _disposed guard makes a repeat call skip this class's cleanup, though base.Dispose
        /// is still called each time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ElementChanged -= Indication_AfterValueChange;
                    _indicationObserver = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The null check matters because Dispose clears the observer, so a refresh that finishes
        /// after disposal sends no notification.
        /// </summary>
        private async Task NotifyIndicationChanged(CancellationToken cancellationToken = default(CancellationToken))
        {
            if (_indicationObserver != null)
            {
                await _indicationObserver.IndicationChanged(Id, cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Locked flags are inverted into IsEnabled, so a locked AsLeftValue disables AsLeft. This
        /// replaces the AsLeftRequired value set in the constructor, and
        /// RecommendedCorrectionFactor is left as it was.
        /// </summary>
        internal void SetState(CorrectionFactorIndicationDto correctionFactorIndicationDto)
        {
            AsLeft.IsEnabled = !correctionFactorIndicationDto.AsLeftValue.Locked;
            AsFound.IsEnabled = !correctionFactorIndicationDto.AsFoundValue.Locked;
            Weight.IsEnabled = !correctionFactorIndicationDto.Weight.Locked;
            FillAsLeftEnabled.Value = correctionFactorIndicationDto.FillAsLeftEnabled;
            ClearAsLeftEnabled.Value = correctionFactorIndicationDto.ClearAsLeftEnabled;
            RemoveIndicationEnabled.Value = correctionFactorIndicationDto.RemoveIndicationEnabled;
            AsLeftRequired.Value = correctionFactorIndicationDto.AsLeftRequired;
        }

        /// <summary>
        /// Compares by weight, with null treated as 0, so weights 5.0, null and 2.5 sort as null,
        /// 2.5, 5.0. Any other object, including null, throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is CorrectionFactorIndicationViewModel c)
            {
                return Weight.Value.GetValueOrDefault().CompareTo(c.Weight.Value.GetValueOrDefault());
            }

            throw new ArgumentException("object is not CorrectionFactorIndicationViewModel");
        }
    }
}
