/*
 * Declares asynchronous operations to send a test order, read its response and discard it, each
 * returning its payload wrapped in a DirectConnectionResultDto. Every method takes a
 * CancellationToken and two reference-type type parameters: one for a LARS contract type and one
 * for a DTO type.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;


namespace PRIRONOR.Certificates.Shared.Application.LMDC.Services
{
    public interface ILarsOrderProvider
    {
        Task<DirectConnectionResultDto<TestSentResultDto>> SendTestOrder<TSendDto, TLarsContract>(TSendDto sendDto, CancellationToken cancellationToken)
            where TSendDto : class
            where TLarsContract : class;

        /// <summary>
        /// Same signature as SendTestOrder apart from the extra testName argument; both return a
        /// TestSentResultDto.
        /// </summary>
        Task<DirectConnectionResultDto<TestSentResultDto>> SendTestOrderEx<TSendDto, TLarsContract>(string testName, TSendDto sendDto, CancellationToken cancellationToken)
            where TSendDto : class
            where TLarsContract : class;

        /// <summary>
        /// Takes no argument other than the token, so the type parameters alone select the contract
        /// and the result DTO.
        /// </summary>
        Task<DirectConnectionResultDto<TResultDto>> GetTestOrderResponse<TLarsResultContract, TResultDto>(CancellationToken cancellationToken)
            where TLarsResultContract : class
            where TResultDto : class;

        Task<DirectConnectionResultDto<TResultDto>> DiscardTestOrder<TLarsResultContract, TResultDto>(SingleStringParam stringParam, CancellationToken cancellationToken)
            where TLarsResultContract : class
            where TResultDto : class;
    }
}
