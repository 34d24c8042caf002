/*
 * Abstract MediatR query that takes a decimal test load and answers with a RangedNumeric.
 */
using PRIRONOR.Certificates.Shared.Types;
using MediatR;

namespace PRIRONOR.Certificates.Shared.Application.Common.Queries {
	public abstract class GetRoundedTestLoadQuery : IRequest<RangedNumeric> {
		public decimal TestLoad { get; init; }
	}
}
