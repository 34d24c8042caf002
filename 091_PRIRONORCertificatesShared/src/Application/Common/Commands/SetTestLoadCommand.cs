/*
 * Abstract MediatR request base that carries a test load DTO and a change reason, which is
 * IncorrectLoad unless the sender sets another.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Application.Common.Commands {
	public abstract class SetTestLoadCommand : IRequest {
		public TestLoadDto TestLoad { get; set; }
		public ValueChangeReason Reason { get; set; } = ValueChangeReason.IncorrectLoad;
	}
}
