using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Progress.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;


namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetAdvanceOptions;

/// <summary>
/// Provides a handler to get the items of the list for the request to obtain available advancement options.
/// </summary>
public sealed class GetAdvanceOptionsQueryHandler : IRequestHandler<GetAdvanceOptionsQuery, AdvanceOptionsResult>
{
    private readonly ICertificateRepository _certificate;
    private readonly IProgressRepositoryReadModel _progress;

    public GetAdvanceOptionsQueryHandler(
        ICertificateRepository certificate,
        IProgressRepositoryReadModel progress
    )
    {
        _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
        _progress    = progress ?? throw new ArgumentNullException(nameof(progress));
    }

    /// <summary>
    /// Retrieve advancement options from certificate
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    public async Task<AdvanceOptionsResult> Handle(
        GetAdvanceOptionsQuery request,
        CancellationToken  cancellationToken
    )
    {
        // The request carries no data, but a null request is still rejected before anything else
        // runs.
        if ( request is null ) throw new ArgumentNullException( nameof(request) );

        // The current stage is read through the loaded certificate. A failure from GetAsync is
        // carried in the result and never thrown, so the checks below must cover the failure case.
        var stage = await ValidationStateBuilder.Pure() //To get the value of the stage because there is not direct access to the certificate (without stage)
                                .Bind( _ => _certificate.GetAsync( cancellationToken ) )
                                .Map( certificate => certificate.Stages.Current )
                                .ConfigureAwait( false );

        // The as-left option is true only when the stage was read and is not Final.
        bool toAsLeftAvailable = stage.Map( stageValue => stageValue != CertificateStage.Final )
                                      .Finally( result => result.IsSuccess && result.Value );

        // Both options are false when the certificate lookup fails, so a failed load never offers
        // an advance. The as-right option is offered only when no test has been performed in the
        // current stage.
        bool toAsRightAvailable = await stage.Map( s => _progress.IsAnyTestPerformed( s, cancellationToken ) )
                                             .Finally( result => result.IsSuccess && !result.Value )
                                             .ConfigureAwait( false );

        return new AdvanceOptionsResult( ToAsLeft: toAsLeftAvailable, ToFinalDirectly: toAsRightAvailable );
    }
}
