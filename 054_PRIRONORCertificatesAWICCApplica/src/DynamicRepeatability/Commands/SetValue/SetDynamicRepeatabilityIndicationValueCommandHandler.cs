/*
 * Sets the value of one indication in a stored dynamic repeatability test. The handler validates
 * the stage, builds the test identifier from the command's fields, loads the test, lets the test
 * apply the value with the indication service, and then saves the changed test. Each step returns
 * a Result, so the first failure stops the chain and becomes the returned validation state. On
 * success the result carries Unit.
 */
#nullable enable
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using NorreRo.Common.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.SetValue;

/// <summary>
/// Manipulador do comando de definição de valor da indicação.
/// </summary>
public class SetDynamicRepeatabilityIndicationValueCommandHandler :
     IRequestHandler<SetDynamicRepeatabilityIndicationValueCommand, Result<Unit, IValidationState>>
{    
    private readonly IDynamicRepeatabilityTestRepository _testRepository;
    private readonly IAWIIndicationService _indicationService;
    
    /// <summary>
    /// Retorna uma instância de <see cref="SetDynamicRepeatabilityIndicationValueCommandHandler"/>.
    /// </summary>
    /// <param name="testRepository">Repositório de aferição da repetibilidade.</param>
    /// <param name="indicationService">Indication service.</param>
    public SetDynamicRepeatabilityIndicationValueCommandHandler(
        IDynamicRepeatabilityTestRepository testRepository,
        IAWIIndicationService indicationService)
    {        
        // Both dependencies are required, so a missing one fails when the handler is constructed
        // rather than when the first command arrives.
        _testRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
        _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
    }
    
    /// <inheritdoc/>
    public Task<Result<Unit, IValidationState>> Handle(
        SetDynamicRepeatabilityIndicationValueCommand request, CancellationToken cancellationToken)
    {
        // A null command throws instead of producing a failed validation result.
        if (request is null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        // Check passes the loaded test through unchanged when SetValue succeeds, so that same test
        // is then saved. A failed SetValue skips the save.
        return CertificateStage.Create(request.CertificateTestId.Stage).Bind(
            stage => CertificateTestId.Create(
                stage, request.CertificateTestId.ArticleId, request.CertificateTestId.LaneNumber, request.CertificateTestId.ConveyorNumber).Bind(
                 testId => _testRepository.GetAsync(testId, cancellationToken)
                    .Check(test => test.SetValue(
                        request.IndicationId, request.Value, request.CertificateTestId.ConveyorNumber, _indicationService))
                    .Check(c => _testRepository.AddOrUpdateElementAsync(c, cancellationToken))))
               .AsUnit();
    }
}    
