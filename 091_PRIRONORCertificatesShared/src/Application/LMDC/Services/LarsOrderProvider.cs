/*
 * Implements the order provider by forwarding each call to the injected direct-connection proxy.
 * Each call is awaited with ConfigureAwait(false) and the proxy's wrapped result is returned
 * unchanged. Generic type arguments are passed straight through. The class holds no state of its
 * own, so any link between a sent order, its later response and a discard lives outside it. Only
 * the two send methods validate input, and only sendDto.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Services.LMDC;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using System;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Services;

public class LarsOrderProvider : ILarsOrderProvider
{
    private readonly IDirectConnectionProxy _directConnection;

    public LarsOrderProvider(IDirectConnectionProxy directConnectionProxy)
    {
        _directConnection = directConnectionProxy ?? throw new ArgumentNullException(nameof(directConnectionProxy));
    }

    /// <summary>
    /// Throws on a null sendDto before any proxy call. The TLarsContract type argument is only
    /// forwarded, never used here.
    /// </summary>
    public async Task<DirectConnectionResultDto<TestSentResultDto>> SendTestOrder<TSendDto, TLarsContract>(TSendDto sendDto, CancellationToken cancellationToken)
        where TSendDto : class
        where TLarsContract : class
    {
        if (sendDto is null)
            throw new ArgumentNullException(nameof(sendDto));

        return await _directConnection.SendTestOrder<TSendDto, TLarsContract>(sendDto, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// testName is forwarded without a null check; only sendDto is validated.
    /// </summary>
    public async Task<DirectConnectionResultDto<TestSentResultDto>> SendTestOrderEx<TSendDto, TLarsContract>(string testName, TSendDto sendDto, CancellationToken cancellationToken)
        where TSendDto : class
        where TLarsContract : class
    {
        if (sendDto is null)
            throw new ArgumentNullException(nameof(sendDto));

        return await _directConnection.SendTestOrderEx<TSendDto, TLarsContract>(testName, sendDto, cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Forwards to the proxy's GetTestOrderResult under a different name, taking no input beyond
    /// the cancellation token.
    /// </summary>
    public async Task<DirectConnectionResultDto<TResultDto>> GetTestOrderResponse<TLarsResultContract, TResultDto>(CancellationToken cancellationToken)
        where TLarsResultContract : class
        where TResultDto : class
    {
        return await _directConnection.GetTestOrderResult<TLarsResultContract, TResultDto>(cancellationToken)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// stringParam is passed on to the proxy without a null check.
    /// </summary>
    public async Task<DirectConnectionResultDto<TResultDto>> DiscardTestOrder<TLarsResultContract, TResultDto>(SingleStringParam stringParam, CancellationToken cancellationToken)
        where TLarsResultContract : class
        where TResultDto : class
    {
        return await _directConnection.DiscardTestOrder<TLarsResultContract, TResultDto>(stringParam, cancellationToken)
            .ConfigureAwait(false);
    }
}
