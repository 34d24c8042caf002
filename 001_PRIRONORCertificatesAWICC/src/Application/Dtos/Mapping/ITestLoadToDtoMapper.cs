/*
 * Declares conversion of a test load into its DTO, offered both as an awaitable, cancellable call
 * and as a synchronous one.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping
{
   public interface ITestLoadToDtoMapper
   {
      Task<TestLoadDto> MapAsync(ITestLoad testLoad, CancellationToken cancellationToken);
      TestLoadDto Map(ITestLoad testLoad);
   }
}
