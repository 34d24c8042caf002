using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AGGREGATE_ROOT = PRIRONOR.Certificates.AWICC.Domain.Context.Common.AggregateRoot<PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects.CorrectionFactorIdentity>;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates
{
    using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Services;

    /// <summary>
    /// Reprensents the state of the correction factor of an AWI 
    /// </summary>
    public class CorrectionFactor : AGGREGATE_ROOT
    {
        /// <summary>
        /// Number of decimal places for correction factor
        /// </summary>
        public const int CorrectionFactorPrecision = 6;

        /// <summary>
        /// Maximum number of correction factor indications per certificate stage
        /// </summary>
        public const int MaxNumberOfIndications = 10;

        /// <summary>
        /// Lower band value of gcf
        /// </summary>
        public static readonly decimal MinCorrectionFactorValue = 0.8m;

        /// <summary>
        /// Upper band value of gcf
        /// </summary>
        public static readonly decimal MaxCorrectionFactorValue = 1.2m;

        /// <summary>
        /// Minimum value limit for correction factor code
        /// </summary>
        private const int _codeMinValue = 0;

        /// <summary>
        /// Maximum value limit for correction factor code
        /// </summary>
        private const int _codeMaxValue = 999;


        /// <summary>
        /// Default correction factor value
        /// </summary>
        private static decimal _correctionFactorDefaulValue = 1m;
        #region Private methods

        /// <summary>
        /// Checks the ability to add one more CorrectionFactorIndication
        /// based on certification stage-limited items
        /// </summary>
        /// <param name="stage">Certificate stage</param>
        /// <returns>Can add indication</returns>
        private bool CanAddIndication(string stage)
        {
            // Stage names are compared as exact strings; any stage other than as-left or as-found
            // can never add an indication.
            if (stage == CertificateStage.AsLeft.Name)
                return CanAddAsLeftIndication();

            if (stage == CertificateStage.AsFound.Name)
                return CanAddAsFoundIndication();

            return false;
        }

        /// <summary>
        /// Checks the ability to add one more CorrectionFactorIndication in a AsFound stage
        /// </summary>
        /// <returns>AsFound indication</returns>
        private bool CanAddAsFoundIndication()
        {
            // An indication counts toward the as-found limit only when it holds an as-found value,
            // so one indication can count toward both stages.
            return CorrectionFactorIndications
                .Where(d => d.AsFound.HasValue)
                .Count() < MaxNumberOfIndications;
        }
        /// <summary>
        /// Checks the ability to add one more CorrectionFactorIndication in a AsLeft stage
        /// </summary>
        /// <returns>AsLeft indication</returns>
        private bool CanAddAsLeftIndication()
        {
            return CorrectionFactorIndications
                .Where(d => d.AsLeft.HasValue)
                .Count() < MaxNumberOfIndications;
        }

        /// <summary>
        /// Gets global asFound value
        /// </summary>
        /// <param name="asFoundValue">As Found value</param>
        /// <param name="stage">Certificate stage</param>
        /// <returns>Value of global correction factor</returns>
        private static Numeric? GetInitialGlobalAsFoundValue(decimal? asFoundValue, string stage)
        {
            if (stage == CertificateStage.AsFound.Name)
            {
                // Only the as-found stage seeds the global as-found value, using 1 when none is
                // given; in any other stage the aggregate starts with no global as-found value.
                return new Numeric(asFoundValue.HasValue ? asFoundValue.Value : _correctionFactorDefaulValue, CorrectionFactorPrecision);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Gets global asFound correction factor(gcf) value
        /// </summary>
        /// <value>
        /// Normalized in range[0.8;1.2]
        /// </value>
        public Numeric? GlobalCorrectionFactorAsFound { get; private set; }

        /// <summary>
        /// Gets global asLeft correction factor value
        /// </summary>
        public Numeric? GlobalCorrectionFactorAsLeft { get; private set; }

		/// <summary>
        /// Gets the Verification code 
        /// </summary>
		public int? VerificationCode { get; private set; }

        /// <summary>
        /// Gets recommended global correction factor 
        /// </summary>
        public Numeric? RecommendedGlobalCorrectionFactor { get; private set; }

        /// <summary>
        /// Defines the collection of correction factor indications containing various constituting information
        /// </summary>
        public ReadOnlyCollection<CorrectionFactorIndication> CorrectionFactorIndications
        {
            // Callers get a read-only wrapper over the live list, while the private setter copies
            // the incoming sequence into a new list.
            get => _correctionFactorIndications.AsReadOnly();
            private set => _correctionFactorIndications = value.ToList();
        }

        private List<CorrectionFactorIndication> _correctionFactorIndications = new List<CorrectionFactorIndication>();

        /// <summary>
        /// Prevents a default instance of the <see cref="CorrectionFactor" /> class from being created
        /// </summary>
        private CorrectionFactor()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CorrectionFactor" /> class
        /// </summary>
        /// <param name="correctionFactorIdentity">Identifier of aggregate</param>
        /// <param name="verificationCode">Verification Code</param>
        /// <param name="globalCorrectionFactorAsFound">Global correction factor</param>
        private CorrectionFactor(CorrectionFactorIdentity correctionFactorIdentity, int? verificationCode, Numeric? globalCorrectionFactorAsFound)
        {
            this.Id = correctionFactorIdentity;
            this.GlobalCorrectionFactorAsFound = globalCorrectionFactorAsFound;
            this.VerificationCode = verificationCode;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CorrectionFactor" /> aggregate root
        /// </summary>
        /// <param name="candidate">The CorrectionFactorCandidate candidate</param>
        /// <param name="correctionFactorType">Correction factor type</param>
        /// <param name="stage">Certificate stage</param>
        /// <returns>Correction factor</returns>
        public static Result<CorrectionFactor, IValidationState> Create(CorrectionFactorCandidate candidate, string correctionFactorType, string stage) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
            .Tap(_ => candidate.GlobalCorrectionFactorAsFound = candidate.GlobalCorrectionFactorAsFound.GetValueOrDefault() == 0m ? 1 : candidate.GlobalCorrectionFactorAsFound)
            .Check(_ => ValidateSelf(candidate, correctionFactorType, stage))
            .Bind(_ => CorrectionFactorIdentity.Create(candidate.LaneNumber, candidate.ConveyorNumber)
                .Map(id => new CorrectionFactor(id, candidate.VerificationCode.GetValueOrDefault(), GetInitialGlobalAsFoundValue(candidate.GlobalCorrectionFactorAsFound, stage))));

        /// <summary>
        /// Validates correction factor
        /// </summary>
        /// <param name="candidate">Correction factor candidate</param>
        /// <param name="deviceMaxcapacity">Device max capacity</param>
        /// <param name="stage">Certificate stage</param>
        /// <param name="correctionFactorType">Correction factor type</param>
        /// <returns>Unit result</returns>
        public static Result<Unit, IValidationState> Validate(CorrectionFactorCandidate candidate, decimal deviceMaxcapacity, string stage, string correctionFactorType)
        {
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));

            // All four checks run and their errors are combined, so one call reports every failure
            // rather than stopping at the first.
            return
                    ValidateSelf(candidate, correctionFactorType, stage)
                    .Combine(ValidateMaximumIndicationNumber(candidate, stage), ValidationStateBuilder.Fst)
                    .Combine(ValidateGlobalCorrectionFactorAsLeft(candidate.GlobalCorrectionFactorAsLeft, stage, correctionFactorType), ValidationStateBuilder.Fst)
                    .Combine(ValidateCorrectionFactorIndication(candidate, deviceMaxcapacity, correctionFactorType), ValidationStateBuilder.Fst);
        }

        /// <summary>
        /// Validates correction factor
        /// </summary>
        /// <param name="candidate">Correction factor candidate</param>
        /// <param name="correctionFactorType">Correction factor type</param>
        /// <param name="stage">Certificate stage</param>
        /// <returns>Unit result</returns>
        public static Result<Unit, IValidationState> ValidateSelf(CorrectionFactorCandidate candidate, string correctionFactorType, string stage) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
            .Combine(ValidateGlobalCorrectionFactorAsFound(candidate.GlobalCorrectionFactorAsFound, correctionFactorType, stage), ValidationStateBuilder.Fst)
            .Combine(ValidateVerificationCode(candidate.VerificationCode), ValidationStateBuilder.Fst)
            .AsUnit();

        /// <summary>
        /// Validates correction factor verification code
        /// </summary>
        /// <param name="verificationCode">Verification code</param>
        /// <returns>Unit result</returns>
        private static Result<Unit, IValidationState> ValidateVerificationCode(int? verificationCode)
        {
            return
                ValidationStateBuilder.Pure()
                .AppendErrors(
                        verificationCode.GetValueOrDefault()
                        .RequireArgument(nameof(VerificationCode), false)
                        .GreaterOrEqualTo(_codeMinValue)
                        .LessThanOrEqualTo(_codeMaxValue)
                        .Errors);
        }

        /// <summary>
        /// Validates correction factor indications
        /// </summary>
        /// <param name="correctionFactorCandidate">Validates correction factor candidate holding CorrectionFactorIndicationCandidates inside</param>
        /// <param name="deviceMaxcapacity">Device max capacity</param>
        /// <param name="correctionFactorType">Correction factor type</param>
        /// <returns>Queue result</returns>
        private static Result<LinkedList<Unit>, IValidationState> ValidateCorrectionFactorIndication(CorrectionFactorCandidate correctionFactorCandidate, decimal deviceMaxcapacity, string correctionFactorType)
            =>
            ValidationStateBuilder.Pure(correctionFactorCandidate ?? throw new ArgumentNullException(nameof(correctionFactorCandidate)))
            .Bind(_ =>
                correctionFactorCandidate.CorrectionFactorListItems
                .Select(x =>
                    CorrectionFactorIndication.Validate(x, deviceMaxcapacity, correctionFactorType))
                .Fold(
                    LinkedList.Append,
                    ValidationStateBuilder.Pure<LinkedList<Unit>>()));

        /// <summary>
        /// Validates correction factor global value
        /// </summary>
        /// <param name="value">Correction factor value</param>
        /// <param name="correctionFactorType">Correction factor type</param>
        /// <param name="stage">Certificate stage</param>
        /// <returns>Unit result</returns>
        public static Result<Unit, IValidationState> ValidateGlobalCorrectionFactorAsFound(decimal? value, string correctionFactorType, string stage)
        {
            // Global factor values are checked only for the global type; matrix and package types
            // always pass here.
            if (correctionFactorType != CorrectionFactorType.Global.Name)
                return ValidationStateBuilder.Pure();

            return
                ValidationStateBuilder.Pure()
                    .AppendErrorsIf(stage == CertificateStage.AsFound.Name,
                        value
                        .RequireArgument(nameof(GlobalCorrectionFactorAsFound))
                        .NotNull()
                        .Errors)
                    .AppendErrorsIf(value != null,
                        value.GetValueOrDefault()
                        .RequireArgument(nameof(GlobalCorrectionFactorAsFound), false)
                        .GreaterOrEqualTo(MinCorrectionFactorValue)
                        .LessThanOrEqualTo(MaxCorrectionFactorValue)
                        .MustNot(c => value != null && c.GetLastSignificantNonZeroFractionalDigitPosition() > CorrectionFactorPrecision, GeneralErrors.MaxiumumAllowedDecimalPlaces(CorrectionFactorPrecision, nameof(GlobalCorrectionFactorAsFound)))
                        .Errors);
        }

        /// <summary>
        /// Validate maximum indication number
        /// </summary>
        /// <param name="candidate">Correction factor candidate</param>
        /// <param name="stage">Certificate stage</param>
        /// <returns>Unit result</returns>
        private static Result<Unit, IValidationState> ValidateMaximumIndicationNumber(CorrectionFactorCandidate candidate, string stage)
        {
            // The limit check fails when the stage is neither as-found nor as-left, because the
            // condition stays false. It also fails when ten values already exist, so a candidate
            // holding exactly ten values for the stage is rejected.
            var condition = false;
            if (stage == CertificateStage.AsFound.Name)
                condition = candidate.CorrectionFactorListItems.Where(d => d.AsFoundValue.HasValue).Count() < MaxNumberOfIndications;
            if (stage == CertificateStage.AsLeft.Name)
                condition = candidate.CorrectionFactorListItems.Where(d => d.AsLeftValue.HasValue).Count() < MaxNumberOfIndications;

            if (!condition)
                return ValidationStateBuilder.Pure().AppendError(CorrectionFactorValidationMessages.MaxiumumNumberOfIndicationsInfo(MaxNumberOfIndications));
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Validates correction factor global as left value
        /// </summary>
        /// <param name="value">Correction factor value</param>
        /// <param name="stage">Certificate stage</param>
        /// <param name="correctionFactorType">Correction factor type</param>
        /// <returns>Unit result</returns>
        public static Result<Unit, IValidationState> ValidateGlobalCorrectionFactorAsLeft(decimal? value, string stage, string correctionFactorType)
        {
            // As-left is required only for the global type outside the as-found stage, and there
            // it must be present and between 0.8 and 1.2.
            if (correctionFactorType != CorrectionFactorType.Global.Name || stage == CertificateStage.AsFound.Name)
                return ValidationStateBuilder.Pure();

            return
                ValidationStateBuilder.Pure()
                    .AppendErrors(
                        value
                        .RequireArgument(nameof(GlobalCorrectionFactorAsLeft), false)
                        .NotNull()
                        .GreaterOrEqualTo(MinCorrectionFactorValue)
                        .LessThanOrEqualTo(MaxCorrectionFactorValue)
                        .MustNot(c => value != null && c.GetLastSignificantNonZeroFractionalDigitPosition() > CorrectionFactorPrecision, GeneralErrors.MaxiumumAllowedDecimalPlaces(CorrectionFactorPrecision, nameof(GlobalCorrectionFactorAsLeft)))
                        .Errors);
        }

        /// <summary>
        /// Validates recommended global correction factor   
        /// </summary>
        /// <param name="value">Correction factor value</param>
        /// <returns>Unit result</returns>
        public static Result<Unit, IValidationState> ValidateRecommendedCorrectionFactor(decimal? value)
            =>
            ValidationStateBuilder.Pure()
                .AppendErrors(
                    value
                    .RequireArgument(nameof(GlobalCorrectionFactorAsFound))
                    .NotNull()
                    .GreaterOrEqualTo(MinCorrectionFactorValue)
                    .LessThanOrEqualTo(MaxCorrectionFactorValue)
                    .MustNot(c => value != null && c.GetLastSignificantNonZeroFractionalDigitPosition() > CorrectionFactorPrecision, GeneralErrors.MaxiumumAllowedDecimalPlaces(CorrectionFactorPrecision, nameof(GlobalCorrectionFactorAsFound)))
                    .Errors);


        /// <summary>
        /// Updates global asFound CF
        /// </summary>
        /// <param name="value">Correction factor value</param>
        /// <param name="correctionFactorType">Correction factor type</param>
        /// <param name="stage">Certificate stage</param>
        /// <returns>Unit result</returns>
        public Result<Unit, IValidationState> UpdateGlobalCorrectionFactorAsFound(decimal? value, string correctionFactorType, string stage) =>
            ValidateGlobalCorrectionFactorAsFound(value, correctionFactorType, stage)
            .Tap(() => GlobalCorrectionFactorAsFound = new Numeric(value.GetValueOrDefault(), CorrectionFactorPrecision))
            .AsUnit();

        /// <summary>
        /// Updates global asLeft CF
        /// </summary>
        /// <param name="value">Correction factor value</param>
        /// <param name="stage">The certification stage</param>
        /// <param name="correctionFactorType">Correction factor type</param>
        /// <returns>Unit result</returns>
        public Result<Unit, IValidationState> UpdateGlobalCorrectionFactorAsLeft(decimal? value, string stage, string correctionFactorType) =>
            ValidateGlobalCorrectionFactorAsLeft(value, stage, correctionFactorType)
            .Tap(() => GlobalCorrectionFactorAsLeft = new Numeric(value.GetValueOrDefault(), CorrectionFactorPrecision))
            .AsUnit();

        /// <summary>
        /// Sets the recommended global correction factor value
        /// </summary>
        /// <param name="correctionFactorCalculationsService">Correction factor calculator</param>
        /// <param name="cancellationToken">Task cancellation token</param>
        /// <returns>A <see cref="Task" /> representing the asynchronous operation</returns>
        public async System.Threading.Tasks.Task SetGlobalRecommendedCorrectionFactor(ICorrectionFactorCalculationsService correctionFactorCalculationsService, System.Threading.CancellationToken cancellationToken)
        {
            if (correctionFactorCalculationsService == null)
                throw new ArgumentNullException(nameof(correctionFactorCalculationsService));

            // The recommendation is looked up by this aggregate's lane and conveyor; a null result
            // clears any earlier recommendation.
            var calculatedCf = await correctionFactorCalculationsService.GetRecommendedGlobalCorrectionFactor(Id.LaneNumber, Id.ConveyorNumber, cancellationToken).ConfigureAwait(false);
            RecommendedGlobalCorrectionFactor = calculatedCf == null ? (Numeric?)null : new Numeric(calculatedCf.Value, CorrectionFactorPrecision);
            // The recommendation becomes the as-left value only when none has been set, so a value
            // the user entered is never overwritten here.
            if (GlobalCorrectionFactorAsLeft is null)
            {
                GlobalCorrectionFactorAsLeft = RecommendedGlobalCorrectionFactor;
            }
        }

        /// <summary>
        /// Checks correction factor indication existence in a collection
        /// </summary>
        /// <param name="id"><see cref="Guid"/> Identifier</param>
        /// <returns>CorrectionFactorIndication result</returns>
        private Result<CorrectionFactorIndication, IValidationState> CorrectionFactorIndicationExists(Guid id) =>
            ValidationStateBuilder.Pure(_correctionFactorIndications.FirstOrDefault(c => c.Id == id))
            .CheckIf(ind => ind == null,
            _ =>
                ValidationStateBuilder.Zero<CorrectionFactorIndication>()
                .AppendError(GeneralErrors.CollectionElementNotFound<Guid, CorrectionFactorIndication>(id, nameof(CorrectionFactorIndication), nameof(CorrectionFactorIndications))));

        /// <summary>
        /// Removes correction factor indication by id
        /// </summary>
        /// <param name="id"><see cref="Guid"/> Identifier</param>
        /// <returns>Unit</returns>
        public Result<Unit, IValidationState> RemoveCorrectionFactorIndication(Guid id) =>
            CorrectionFactorIndicationExists(id)
            .Tap(ind => _correctionFactorIndications.Remove(ind))
            .Tap(() => _correctionFactorIndications = _correctionFactorIndications.OrderBy(c => c.Weight.Value).ToList())
            .AsUnit();

        /// <summary>
        /// Clears asLeft value in correction factor indication
        /// </summary>
        /// <param name="id"><see cref="Guid"/> Identifier</param>
        /// <returns>Unit</returns>
        public Result<Unit, IValidationState> ClearCorrectionFactorIndicationAsLeft(Guid id) =>
            CorrectionFactorIndicationExists(id)
            .Check(ind => ind.ClearAsLeftValue())
            .Tap(() => _correctionFactorIndications = _correctionFactorIndications.OrderBy(c => c.Weight.Value).ToList())
            .AsUnit();

        /// <summary>
        /// Fills asLeft value in correction factor indication
        /// </summary>
        /// <param name="id"><see cref="Guid"/> Identifier</param>
        /// <returns>Unit</returns>
        public Result<Unit, IValidationState> FillCorrectionFactorIndicationAsLeft(Guid id)
        {
            // The stage limit is checked before the id lookup, so with ten as-left values already
            // set, even an unknown id gets the limit error.
            if (!CanAddAsLeftIndication())
                return ValidationStateBuilder.Pure().AppendError(CorrectionFactorValidationMessages.MaxiumumNumberOfIndicationsInfo(MaxNumberOfIndications));

            return
                CorrectionFactorIndicationExists(id)
                .Check(ind => ind.FillAsLeftValue())
                .Tap(() => _correctionFactorIndications = _correctionFactorIndications.OrderBy(c => c.Weight.Value).ToList())
                .AsUnit();
        }
        
        /// <summary>
        /// Sets indications' asLeft value as required
        /// </summary>
        /// <returns>Unit</returns>
        public Result<Unit, IValidationState> SetIndicationsAsLeftRequired()
        {
            foreach (var indication in CorrectionFactorIndications)
            {
                indication.SetAsLeftRequired();
            }
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Adds or updates the correction factor.
        /// </summary>
        /// <param name="indicationCandidate">The correction factor candidate to add or update</param>
        /// <param name="deviceMaxCap">The device's max capacity</param>
        /// <param name="correctionFactorType">Correction factor type (Global/Matrix/Package)</param>
        /// <param name="calculationsService">The correction factor calculations service</param>
        /// <returns>The produced correction factor's Id.</returns>
        public Result<Guid, IValidationState> AddOrUpdateCorrectionFactorIndication(CorrectionFactorIndicationCandidate indicationCandidate, decimal deviceMaxCap, string correctionFactorType, ICorrectionFactorCalculationsService calculationsService) =>
            ValidationStateBuilder.Pure(indicationCandidate ?? throw new ArgumentNullException(nameof(indicationCandidate)))
            .Bind(ind =>
                CorrectionFactorIndicationExists(ind.Id)
                .OnFailureCompensate(c => CorrectionFactorIndication.Create(indicationCandidate, deviceMaxCap, correctionFactorType, calculationsService, Id.LaneNumber, Id.ConveyorNumber))
                .CheckIf(_ => correctionFactorType == CorrectionFactorType.Matrix.Name,
                    ind =>
                        ValidateWeightsForDuplication(ind.Id, indicationCandidate.Weight))
                .CheckIf(_ => indicationCandidate.Id == Guid.Empty && !CanAddIndication(indicationCandidate.CertificateStage),
                _ =>
                        ValidationStateBuilder.Zero<Guid>().AppendError(CorrectionFactorValidationMessages.MaxiumumNumberOfIndicationsError(MaxNumberOfIndications)))
                .CheckIf(ind => _correctionFactorIndications.Any(c => c.Id == ind.Id),
                    ind => ind.Update(indicationCandidate, deviceMaxCap, correctionFactorType, calculationsService, Id.LaneNumber, Id.ConveyorNumber))
                .TapIf(ind => !_correctionFactorIndications.Any(c => c.Id == ind.Id),
                    ind =>
                        _correctionFactorIndications.Add(ind)))
                .TapIf(_ => correctionFactorType == CorrectionFactorType.Matrix.Name,
                    _ => _correctionFactorIndications = _correctionFactorIndications.OrderBy(c => c.Weight.Value).ToList())
                .Map(x => x.Id);

        /// <summary>
        /// Initializes package correction factor items
        /// </summary>
        /// <param name="items">Correction factor indication candidates</param>
        /// <param name="deviceMaxCapacity">Device's max capacity</param>
        /// <returns>Unit result</returns>
        public Result<Unit, IValidationState> InitializePackageCorrectionFactorItems(IEnumerable<CorrectionFactorIndicationCandidate> items, decimal deviceMaxCapacity)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));

            var result = ValidationStateBuilder.Pure<List<CorrectionFactorIndication>>();


            // Every valid package indication is added even when another candidate fails, so a
            // failed call can still leave part of the items added. All errors are collected.
            foreach (var correctionFactorIndicationCandidate in items)
            {
                var candidate = CorrectionFactorIndication.CreatePackageIndication(correctionFactorIndicationCandidate, deviceMaxCapacity);

                candidate.Tap(indication =>
                    _correctionFactorIndications.Add(indication));

                result = ValidationStateBuilder.Combine(result, candidate, ValidationStateBuilder.Fst);
            }

            return result.AsUnit();
        }

        /// <summary>
        /// Initializes matrix matching asLeft items
        /// </summary>
        /// <param name="items">Correction factor indication candidates</param>
        /// <param name="deviceMaxCapacity">Device's max capacity</param>
        /// <param name="correctionFactorCalculationsService">The correction factor calculations service</param>
        /// <returns>Unit result</returns>
        public Result<Unit, IValidationState> InitializeMatrixMatchingAsLeftItems(IEnumerable<CorrectionFactorIndicationCandidate> items, decimal deviceMaxCapacity, ICorrectionFactorCalculationsService correctionFactorCalculationsService)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));
            if (correctionFactorCalculationsService == null)
                throw new ArgumentNullException(nameof(correctionFactorCalculationsService));

            var result = ValidationStateBuilder.Pure<List<CorrectionFactorIndication>>();

            foreach (var candidate in items)
            {
                // Matrix rows are matched by weight, not by id; an existing row only receives a
                // new recommendation and keeps its other values.
                var ind = CorrectionFactorIndications.FirstOrDefault(d => d.Weight == candidate.Weight);
                if (ind != null)
                {
                    ind.SetRecommendedMatrixAsLeftValue(correctionFactorCalculationsService, Id.LaneNumber, Id.ConveyorNumber);
                }
                else
                {
                    // The result of adding a new row is collected, so a rejected row's errors
                    // are returned to the caller.
                    var added = AddOrUpdateCorrectionFactorIndication(candidate, deviceMaxCapacity, CorrectionFactorType.Matrix.Name, correctionFactorCalculationsService);

                    result = ValidationStateBuilder.Combine(result, added, ValidationStateBuilder.Fst);
                }
            }
            return result.AsUnit();
        }


        /// <summary>
        /// Adds a CorrectionFactorIndication ( not to use, not performing validation)
        /// </summary>
        /// <param name="indication">A certificate of conformity correction factor indication</param>
        public void AddCfIndication(CorrectionFactorIndication indication)
        {
            // This adds the indication directly, with no limit, duplicate or sort check.
            _correctionFactorIndications.Add(indication);
        }

        /// <summary>
        /// Removes a CorrectionFactorIndication ( not to use, not performing validation)
        /// </summary>
        /// <param name="indication">A certificate of conformity correction factor indication</param>
        public void RemoveCfIndication(CorrectionFactorIndication indication)
        {
            _correctionFactorIndications.Remove(indication);
        }

        /// <summary>
        /// Sets the recommendations for matrix-as-left correction factor indications
        /// </summary>
        /// <param name="correctionFactorCalculationsService">Correction factor calculator</param>
        public void SetRecommendedMatrixAsLeftValue(ICorrectionFactorCalculationsService correctionFactorCalculationsService)
        {
            foreach (var correctionFactorIndication in CorrectionFactorIndications)
            {
                correctionFactorIndication.SetRecommendedMatrixAsLeftValue(correctionFactorCalculationsService, Id.LaneNumber, Id.ConveyorNumber);
            }
        }

        /// <summary>
        /// Sets the recommendations for package-as-left correction factor indications
        /// </summary>
        /// <param name="correctionFactorCalculationsService">Correction factor calculator</param>
        public void SetRecommendedPackageAsLeftValue(ICorrectionFactorCalculationsService correctionFactorCalculationsService)
        {
            foreach (var correctionFactorIndication in CorrectionFactorIndications)
            {
                correctionFactorIndication.SetRecommendedPackageAsLeftValue(correctionFactorCalculationsService, Id.LaneNumber, Id.ConveyorNumber);
            }
        }

        /// <summary>
        /// Sets the default asLeft value in case of auto fill or package correction factor
        /// </summary>
        /// <param name="certificateStage">The certificate stage</param>
        /// <returns><see cref="Result"/></returns>
        public Result<Unit, IValidationState> SetAsLeftDefaultValue(string certificateStage) =>
            CertificateStage.Validate(certificateStage)
                .TapIf(stage => stage == CertificateStage.AsLeft.Name, _ =>
                    _correctionFactorIndications.ForEach(ind => ind.SetAsLeftDefaultValue()))
                .AsUnit();

        /// <summary>
        /// Validates whether correction factor with matching weight is already present
        /// </summary>
        /// <param name="exludedId">Excluded id (for example when updating)</param>
        /// <param name="weight">Weight of checked indicaiton</param>
        /// <returns><see cref="Unit"/> result or validation error</returns>
        private Result<Unit, IValidationState> ValidateWeightsForDuplication(Guid exludedId, decimal? weight)
            =>
            ValidationStateBuilder.Pure()
                .CheckIf(ind => CorrectionFactorIndications.Any(c => c.Id != exludedId && c.Weight == weight),
                _ =>
                    ValidationStateBuilder.Zero<Guid>()
                    .AppendError(CorrectionFactorValidationMessages.WeightAlreadyExists(exludedId)));

        /// <summary>
        /// Validates correction factor indication for duplication in the correction factor indications
        /// </summary>
        /// <param name="correctionFactor">Correction factor indication candidate</param>
        /// <param name="deviceMaxCap">Device max capacity</param>
        /// <param name="correctionFactorType">Correction factor type</param>
        /// <param name="correctionFactorCalculationsService"><see cref="ICorrectionFactorCalculationsService"/></param>
        /// <returns><see cref="Result"/></returns>
        public Result<Unit, IValidationState> ValidateForDuplication(CorrectionFactorIndicationCandidate correctionFactor, decimal deviceMaxCap, string correctionFactorType, ICorrectionFactorCalculationsService correctionFactorCalculationsService) =>
            CorrectionFactorIndication.Validate(correctionFactor, deviceMaxCap, correctionFactorType)
            .Bind(_ => CorrectionFactorIndicationExists(correctionFactor.Id))
            .CheckIf(_ => correctionFactorType == CorrectionFactorType.Matrix.Name,
                ind =>
                    ValidateWeightsForDuplication(ind.Id, correctionFactor.Weight))
            .AsUnit();

        /// <summary>
        /// Evaluates available types based on automatic weighing type
        /// </summary>
        /// <param name="awiType"><see cref="AutomaticWeighingType"/></param>
        /// <returns>Available <see cref="CorrectionFactorType"/></returns>
        public static IReadOnlyCollection<CorrectionFactorType> EvaluateAvailableTypes(AutomaticWeighingType awiType)
            => awiType switch
            {
                _ when awiType == AutomaticWeighingType.Catchweigher => new []
                {
                    CorrectionFactorType.Global,
                    CorrectionFactorType.Matrix
                },
                _ when awiType == AutomaticWeighingType.Checkweigher => new []
                {
                    CorrectionFactorType.Global,
                    CorrectionFactorType.Package
                },
                _ => Array.Empty<CorrectionFactorType>()
            };

        /// <summary>
        /// Validates package typr correction factor
        /// </summary>
        /// <param name="articleId">The article id</param>
        /// <param name="candidates">correction factors</param>
        /// <returns>Maybe value result</returns>
        public static Result<Maybe<decimal?>, IValidationState> GetPackageCorrectionFactor(string articleId, IReadOnlyCollection<CorrectionFactorCandidate> candidates)
        {
            if (candidates == null)
                throw new ArgumentNullException(nameof(candidates));

            // Items from all lanes and conveyors are flattened and grouped by lane and conveyor,
            // so the article must be found on exactly one lane and conveyor.
            var grouping = candidates.SelectMany(x => x.CorrectionFactorListItems.Select(cf => (x.LaneNumber, x.ConveyorNumber, cf)))
                .Where(x => x.cf.ArticleId == articleId)
                .GroupBy(x => (x.LaneNumber, x.ConveyorNumber))
                .ToList();

            // An article with no items gives None rather than an error.
            if (!grouping.Any())
                return Maybe<decimal?>.None;

            if (grouping.Count > 1)
                return ValidationStateBuilder.Zero<Maybe<decimal?>>()
                    .AppendError(CorrectionFactorValidationMessages.MultipleArticleCorrectionFactorsFound(articleId, "DynamicTestLoadDefinition"));

            // Only the first matching item of the group is used; its as-left value wins over
            // as-found, and Maybe.From wraps whatever that gives, including null.
            var cfCandidate = grouping.FirstOrDefault()?.FirstOrDefault().Item3;
            var value = cfCandidate?.AsLeftValue ?? cfCandidate?.AsFoundValue;

            return Maybe.From(value);
        }

        /// <summary>
        /// Updates verification code
        /// </summary>
        /// <param name="verificationCode">The verification code</param>
        /// <returns>Unit result</returns>
        public Result<Unit, IValidationState> UpdateVerificationCode(int? verificationCode) =>
            ValidateVerificationCode(verificationCode)
                .Tap(res => VerificationCode = verificationCode)
                .AsUnit();
    }
}
