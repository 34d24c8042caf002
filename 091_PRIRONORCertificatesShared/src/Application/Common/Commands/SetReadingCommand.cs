/*
 * Abstract MediatR request base for setting a reading. The reading identifier can only be set at
 * initialization, while the value, the optional weighing range, the source and the change reason
 * stay settable afterwards.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Common.Commands {
	public abstract class SetReadingCommand : IRequest {
		public TestReadingId Id { get; init; }
		public decimal Value { get; set; }
		public WeighingRangeId? RangeId { get; set; }
		public ValueSource Source { get; set; }
		public ValueChangeReason Reason { get; set; }
	}
}
