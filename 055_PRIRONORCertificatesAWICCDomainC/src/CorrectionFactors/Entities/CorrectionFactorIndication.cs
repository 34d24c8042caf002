using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities
{
    /// <summary>
    /// Representa los datos de indicaciones de factor de corrección.
    /// </summary>
    public class CorrectionFactorIndication : Entity<Guid>
    {
        /// <summary>
        /// The minimum allowed value for the <see cref="CorrectionFactorIndication"/> values.
        /// </summary>
        private const decimal _minCorrectionFactorValue = 0.8m;

        /// <summary>
        /// The maximum allowed value for the <see cref="CorrectionFactorIndication"/> values.
        /// </summary>
        private const decimal _maxCorrectionFactorValue = 1.2m;

        /// <summary>
        /// La precisión para el peso
        /// </summary>
        public const int WeightPrecision = 1;

        /// <summary>
        /// La precisión para las indicaciones del factor
        /// </summary>
        public const int IndicationPrecision = 7;

        /// <summary>
        /// La precisión para el valor recomendado
        /// </summary>
        public const int RecommendedCorrectionFactorPrecision = 7;

        /// <summary>
        /// Representa la "default As Left correction factor value" (1) para la calibración de paquetes.
        /// </summary>
        public const decimal AsLeftDefaultValue = 1m;

        /// <summary>
        /// Parameterless constructor kept private so instances come only through Create or
        /// CreatePackageIndication, apart from whatever needs reflection access.
        /// </summary>
        private CorrectionFactorIndication()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="CorrectionFactorIndication"/>.
        /// </summary>
        /// <param name="indicationCandidate">The correction factor indication candidate to use for creation.</param>
        private CorrectionFactorIndication(CorrectionFactorIndicationCandidate indicationCandidate)
        {
            // Every creation gets a fresh Id; the candidate's Id is used only to tag validation
            // errors.
            Id = Guid.NewGuid();
            ArticleId = indicationCandidate.ArticleId;
        }

        /// <summary>
        /// Establece los valores AsLeft y AsFound para las calibraciones de paquetes
        /// </summary>
        /// <param name="indicationCandidate">Indicacion de factor de correccion con los valores a establecer</param>
        private void SetPackageIndicationValues(CorrectionFactorIndicationCandidate indicationCandidate)
        {
            // Both stage values are replaced from the candidate, so a missing value clears what
            // was stored. Weight and the suggested factor are not touched for packages.
            AsLeft = indicationCandidate.AsLeftValue.HasValue ? new Numeric(indicationCandidate.AsLeftValue.Value, IndicationPrecision) : (Numeric?)null;
            AsFound = indicationCandidate.AsFoundValue.HasValue ? new Numeric(indicationCandidate.AsFoundValue.Value, IndicationPrecision) : (Numeric?)null;
        }

        /// <summary>
        /// El identificador del artículo de la indicación.
        /// </summary>
        public string ArticleId { get; private set; }
        
        /// <summary>
        /// Valor indicado.
        /// </summary>
        public Numeric? Weight { get; private set; }

        /// <summary>
        /// El valor de 'As Found'.
        /// </summary>
        public Numeric? AsFound { get; private set; }

        /// <summary>
        /// El valor recomendado para el factor de corrección.
        /// </summary>
        public Numeric? RecommendedCorrectionFactor { get; private set; }

        /// <summary>
        /// El valor de 'As Left'.
        /// </summary>
        public Numeric? AsLeft { get; private set; }

        /// <summary>
        /// Indica si el 'AsLeft' es obligatorio o no.
        /// </summary>
        public bool AsLeftRequired { get; private set; }
        
        /// <summary>
        /// Realiza la creación de un objeto de tipo <see cref="CorrectionFactorIndication"/>.
        /// </summary>
        /// <param name="correctionFactorIndication">El candidato a factor de corrección utilizado para la creación.</param>
        /// <param name="deviceMaxCapacity">La capacidad máxima del equipo donde se aplicará el factor de correción.</param>
        /// <param name="correctionFactorType">El tipo de factor de corrección de la indicación.</param>
        /// <param name="correctionFactorCalculationsService">Servicio para calcular todos los campos relativos a las indicaciones de factor de corrección.</param>
        /// <param name="laneNumber">Número de la cuneta donde se hace la lectura de los pesos</param>
        /// <param name="conveyorNumber">Número de la cinta donde se hace la lectura de los pesos</param>
        /// <returns>El resultado de la operación con los datos creados o el <see cref="IValidationState"/> con las validaciones que han fallado.</returns>
        public static Result<CorrectionFactorIndication, IValidationState> Create(CorrectionFactorIndicationCandidate correctionFactorIndication, decimal deviceMaxCapacity, string correctionFactorType, ICorrectionFactorCalculationsService correctionFactorCalculationsService, int laneNumber, int conveyorNumber) =>
            Validate(correctionFactorIndication, deviceMaxCapacity, correctionFactorType)
                .Map(_ => new CorrectionFactorIndication(correctionFactorIndication))
                .Tap(ind => ind.SetMatrixValues(correctionFactorIndication, correctionFactorCalculationsService, laneNumber, conveyorNumber));

        /// <summary>
        /// Realiza la creación de un objeto de tipo <see cref="CorrectionFactorIndication"/> para las indicaciones de calibración de paquetes.
        /// </summary>
        /// <param name="correctionFactorIndication">El candidato a factor de corrección utilizado para la creación.</param>
        /// <param name="deviceMaxCapacity">La capacidad máxima del equipo donde se aplicará el factor de correción.</param>
        /// <returns>El resultado de la operación con los datos creados o el <see cref="IValidationState"/> con las validaciones que han fallado.</returns>
        public static Result<CorrectionFactorIndication, IValidationState> CreatePackageIndication(CorrectionFactorIndicationCandidate correctionFactorIndication, decimal deviceMaxCapacity) =>
            Validate(correctionFactorIndication, deviceMaxCapacity, CorrectionFactorType.Package.Name)
                .Map(_ => new CorrectionFactorIndication(correctionFactorIndication))
                .Tap(ind => ind.SetPackageIndicationValues(correctionFactorIndication));

        /// <summary>
        /// Valida los datos relativos a un factor de corrección.
        /// </summary>
        /// <param name="indicationCandidate">El candidato a factor de corrección que validar.</param>
        /// <param name="deviceMaxCapacity">La capacidad máxima del equipo donde se aplicará el factor de correción.</param>
        /// <param name="correctionFactorType">El tipo de factor de corrección de la indicación.</param>
        /// <returns>El resultado de la operación con <see cref="Unit"/> en caso de éxito o el <see cref="IValidationState"/> con las validaciones que han fallado.</returns>
        /// <exception cref="System.ArgumentNullException">Cuando el parámetro <paramref name="indicationCandidate"/> es nulo.</exception>
        public static Result<Unit, IValidationState> Validate(CorrectionFactorIndicationCandidate indicationCandidate, decimal deviceMaxCapacity, string correctionFactorType)
        {
            // A null candidate is a programming error and is thrown rather than reported as a
            // validation error.
            if (indicationCandidate == null)
            {
                throw new ArgumentNullException(nameof(indicationCandidate));
            }

            // The stage name is validated first, and the checks below only add errors to its
            // result. All failing checks are gathered together rather than stopping at the first
            // one: each check collects its errors instead of throwing at the next one.
            return CertificateStage.Validate(indicationCandidate.CertificateStage)
                .AsUnit()
                .AppendErrorsIf(correctionFactorType != CorrectionFactorType.Package.Name, indicationCandidate.Weight.RequireArgument(nameof(indicationCandidate.Weight), false)
                    .NotNull()
                    .GreaterThan(decimal.Zero)
                    .LessThanOrEqualTo(deviceMaxCapacity)
                    .MustNot(c => indicationCandidate.Weight.HasValue && indicationCandidate.Weight.Value.GetLastSignificantNonZeroFractionalDigitPosition() > WeightPrecision, GeneralErrors.MaxiumumAllowedDecimalPlaces(WeightPrecision, nameof(indicationCandidate.Weight))).Errors)
                .AppendErrorsIf(correctionFactorType == CorrectionFactorType.Matrix.Name && indicationCandidate.AsLeftRequired && indicationCandidate.CertificateStage == CertificateStage.AsLeft.Name, indicationCandidate.AsLeftValue.RequireArgument(nameof(AsLeft), false)
                    .NotNull().Errors)
                .AppendErrorsIf(indicationCandidate.CertificateStage == CertificateStage.AsFound.Name && !HasOnlyAsLeftValue(indicationCandidate), indicationCandidate.AsFoundValue.RequireArgument(nameof(AsFound), false)
                    .NotNull()
                    .GreaterOrEqualTo(_minCorrectionFactorValue)
                    .LessThanOrEqualTo(_maxCorrectionFactorValue)
                    .MustNot(c => indicationCandidate.AsFoundValue.HasValue && indicationCandidate.AsFoundValue.Value.GetLastSignificantNonZeroFractionalDigitPosition() > IndicationPrecision, GeneralErrors.MaxiumumAllowedDecimalPlaces(IndicationPrecision, nameof(AsFound))).Errors)
                .AppendErrorsIf(indicationCandidate.CertificateStage == CertificateStage.AsLeft.Name && indicationCandidate.AsLeftValue.HasValue, indicationCandidate.AsLeftValue.GetValueOrDefault().RequireArgument(nameof(AsLeft), false)
                    .GreaterOrEqualTo(_minCorrectionFactorValue)
                    .LessThanOrEqualTo(_maxCorrectionFactorValue)
                    .MustNot(c => indicationCandidate.AsLeftValue.HasValue && indicationCandidate.AsLeftValue.Value.GetLastSignificantNonZeroFractionalDigitPosition() > IndicationPrecision, GeneralErrors.MaxiumumAllowedDecimalPlaces(IndicationPrecision, nameof(AsLeft))).Errors)
                .MapError(state => ValidationStateBuilder.Zero().AppendErrors(IndicationErrors.WithIdAttribute(state.ToErrors(), indicationCandidate.Id)).Error);
        }

        /// <summary>
        /// Permite establecer el valor recomendado del factor de corrección que necesita la indicación y especificos de la matriz.
        /// M6
        /// </summary>
        /// <param name="correctionFactorCalculationsService">Servicio para calcular todos los campos relativos a las indicaciones de factor de corrección.</param>
        /// <param name="laneNumber">Número de la cuneta donde se hace la lectura de los pesos</param>
        /// <param name="conveyorNumber">Número de la cinta donde se hace la lectura de los pesos</param>
        public void SetRecommendedMatrixAsLeftValue(ICorrectionFactorCalculationsService correctionFactorCalculationsService, int laneNumber, int conveyorNumber)
        {
            if (correctionFactorCalculationsService == null)
            {
                throw new ArgumentNullException(nameof(correctionFactorCalculationsService));
            }

            // The service call is awaited synchronously, so this blocks the calling thread until
            // the suggestion is returned. An empty weight is sent as the default rounded value.
            RecommendedCorrectionFactor = correctionFactorCalculationsService.GetMatrixRecommendedCorrectionFactor(laneNumber, conveyorNumber, Weight.GetValueOrDefault().RoundedValue, default).GetAwaiter().GetResult() is decimal recommendedCorrectionFactorValue ? new Numeric(recommendedCorrectionFactorValue, RecommendedCorrectionFactorPrecision) : (Numeric?)null;
            // A value already entered for AsLeft is kept; the suggestion only fills an empty
            // AsLeft.
            AsLeft = !AsLeft.HasValue ? RecommendedCorrectionFactor : AsLeft;
            // Whether AsLeft is required follows whether a value exists after filling. If the
            // service returns no suggestion and AsLeft was empty, it becomes not required.
            AsLeftRequired = AsLeft.HasValue;
        }

        /// <summary>
        /// Permite establecer el valor recomendado del factor de corrección que necesita la indicación y especificos de los paquetes.
        /// M6
        /// </summary>
        /// <param name="correctionFactorCalculationsService">Servicio para calcular todos los campos relativos a las indicaciones de factor de corrección.</param>
        /// <param name="laneNumber">Número del a cuneta donde se hace la lectura</param>
        /// <param name="conveyorNumber">Número de la cinta donde se hace la lectura</param>
        public void SetRecommendedPackageAsLeftValue(ICorrectionFactorCalculationsService correctionFactorCalculationsService, int laneNumber, int conveyorNumber)
        {
            if (correctionFactorCalculationsService == null)
            {
                throw new ArgumentNullException(nameof(correctionFactorCalculationsService));
            }

            // Package suggestions are looked up by article rather than by weight, and the call
            // blocks like the matrix one.
            RecommendedCorrectionFactor = correctionFactorCalculationsService.GetPackageRecommendedCorrectionFactor(laneNumber, conveyorNumber, ArticleId, default).GetAwaiter().GetResult() is decimal recommendedCorrectionFactorValue ? new Numeric(recommendedCorrectionFactorValue, RecommendedCorrectionFactorPrecision) : (Numeric?)null;
            // Unlike the matrix variant, this leaves AsLeftRequired unchanged.
            AsLeft = !AsLeft.HasValue ? RecommendedCorrectionFactor : AsLeft;
        }

        /// <summary>
        /// Permite la actualización de los datos del factor de corrección.
        /// </summary>
        /// <param name="indicationCandidate">El candidato a factor de corrección utilizado para la actualización.</param>
        /// <param name="deviceMaxCapacity">La capacidad máxima del equipo donde se aplicará el factor de correción.</param>
        /// <param name="correctionFactorType">El tipo de factor de corrección de la indicación.</param>
        /// <param name="correctionFactorCalculationsService">Servicio para calcular todos los campos relativos a las indicaciones de factor de corrección.</param>
        /// <param name="laneNumber">Número de la cuneta seleccionada para hacer la lectura de los pesos</param>
        /// <param name="conveyorNumber">Número de la cinta donde se realiza la lectura de los pesos</param>
        /// <returns>El resultado de la operación con <see cref="Unit"/> en caso de éxito o el <see cref="IValidationState"/> con las validaciones que han fallado.</returns>
        public Result<Unit, IValidationState> Update(CorrectionFactorIndicationCandidate indicationCandidate, decimal deviceMaxCapacity, string correctionFactorType, ICorrectionFactorCalculationsService correctionFactorCalculationsService, int laneNumber, int conveyorNumber) =>
            ValidationStateBuilder.Pure(indicationCandidate ?? throw new ArgumentNullException(nameof(indicationCandidate)))
                .Combine(Validate(indicationCandidate, deviceMaxCapacity, correctionFactorType), ValidationStateBuilder.Ignore)

                .TapIf(correctionFactorType == CorrectionFactorType.Matrix.Name, () => SetMatrixValues(indicationCandidate, correctionFactorCalculationsService, laneNumber, conveyorNumber))
                .TapIf(correctionFactorType == CorrectionFactorType.Package.Name, () => SetPackageIndicationValues(indicationCandidate));

        /// <summary>
        /// Establece los valores correctos para la indicación como weight, Recommended Correction Factor y AsLeft a partir del candidato dado
        /// </summary>
        /// <param name="correctionFactorIndication">Candidato con la info de la indicación</param>
        /// <param name="correctionFactorCalculationsService">Servicio compartido de calculos de factores de correccion</param>
        /// <param name="laneNumber">La cuneta seleccionada para obtener la lectura de los pesos</param>
        /// <param name="conveyorNumber">La cinta donde se está haciendo la lectura de los pesos</param>
        private void SetMatrixValues(CorrectionFactorIndicationCandidate correctionFactorIndication, ICorrectionFactorCalculationsService correctionFactorCalculationsService, int laneNumber, int conveyorNumber)
        {
            // Recalculation hinges on the weight. When the candidate's weight differs from the
            // stored one, as on the first call from Create where Weight is still empty, the
            // suggested factor is fetched again and becomes the value of the candidate's stage;
            // any AsFound or AsLeft typed in the candidate is then ignored. Only when the weight
            // is unchanged are the typed values copied.
            if (Weight.GetValueOrDefault() != correctionFactorIndication.Weight)
            {
                Weight = new Numeric(correctionFactorIndication.Weight.GetValueOrDefault(), WeightPrecision);
                RecommendedCorrectionFactor = correctionFactorCalculationsService.GetMatrixRecommendedCorrectionFactor(laneNumber, conveyorNumber, Weight.GetValueOrDefault().RoundedValue, default).GetAwaiter().GetResult() is decimal recommendedCorrectionFactorValue ? new Numeric(recommendedCorrectionFactorValue, RecommendedCorrectionFactorPrecision) : (Numeric?)null;

                if (correctionFactorIndication.CertificateStage == CertificateStage.AsFound.Name)
                {
                    // At the AsFound stage a new weight replaces AsFound with the suggestion,
                    // which may be null if the service returns no value; AsLeft is left as it was.
                    AsFound = RecommendedCorrectionFactor;
                }
                else if (correctionFactorIndication.CertificateStage == CertificateStage.AsLeft.Name)
                {
                    AsLeft = RecommendedCorrectionFactor;
                }
            }
            else
            {
                // With an unchanged weight both values are overwritten from the candidate, so a
                // null in the candidate clears the stored value.
                AsLeft = correctionFactorIndication.AsLeftValue.HasValue ? new Numeric(correctionFactorIndication.AsLeftValue.Value, IndicationPrecision) : (Numeric?)null;
                AsFound = correctionFactorIndication.AsFoundValue.HasValue ? new Numeric(correctionFactorIndication.AsFoundValue.Value, IndicationPrecision) : (Numeric?)null;
            }
        }

        /// <summary>
        /// Permite establecer como vacío el campo del <see cref="CorrectionFactorIndicationCandidate"/> "AsLeft".
        /// </summary>
        public Result<Unit, IValidationState> ClearAsLeftValue()
        {
            // Clearing AsLeft also drops the requirement, so validation at the AsLeft stage will
            // not demand it.
            AsLeft = default;
            AsLeftRequired = false;
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Permite establecer el valor recomendado del factor de corrección en el campo "As left" y marcarlo como obligatorio.
        /// </summary>
        public Result<Unit, IValidationState> FillAsLeftValue()
        {
            // If no suggestion was ever calculated, AsLeft becomes empty while still marked as
            // required.
            AsLeft = RecommendedCorrectionFactor;
            AsLeftRequired = true;
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Permite establecer que el 'AsLeft' sea obligatorio a indicar.
        /// </summary>
        public Result<Unit, IValidationState> SetAsLeftRequired()
        {
            AsLeftRequired = true;
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Comprueba si la candidata solo tiene valor 'As Left' y no tiene valor 'As Found'.
        /// </summary>
        /// <param name="candidate">Indicación de factor de corrección a verificar.</param>
        /// <returns><b>true</b> si la indicación no tiene 'As Found' pero sí 'As Left'; si no <b>false</b>.</returns>
        internal static bool HasOnlyAsLeftValue(CorrectionFactorIndicationCandidate candidate) => !candidate.AsFoundValue.HasValue && candidate.AsLeftValue.HasValue;

        /// <summary>
        /// Establece como AsLeft la referencia de la indicación <see cref="RecommendedCorrectionFactor"/> si su valor es nulo.
        /// </summary>
        internal Result<Unit, IValidationState> SetAsLeftDefaultValue() => ValidationStateBuilder.Pure()
            .TapIf(!AsLeft.HasValue, _ => AsLeft = RecommendedCorrectionFactor);
    }
}
