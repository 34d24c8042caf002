/*
 * MediatR request with no response that carries one internal memo string.
 */
using MediatR;

namespace PRIRONOR.Certificates.Shared.Application.Customer.Commands {
	public class SetCustomerInternalMemoCommand : IRequest {
		public string InternalMemo { get; set; }
	}
}
