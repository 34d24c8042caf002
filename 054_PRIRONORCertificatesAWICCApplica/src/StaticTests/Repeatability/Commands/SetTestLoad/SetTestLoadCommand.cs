/*
 * Requests setting the test load of one range of a static repeatability test; the handler combines
 * State with RangeNo into a test id and copies IsDefault onto the candidate.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetTestLoad
{
    public sealed record SetTestLoadCommand : SetTestLoadCommand<LoadCandidate>
    {
        /// <summary>
        /// Leaves State null, RangeNo zero and IsDefault false; the properties have no setters, so
        /// only the other constructor can fill them.
        /// </summary>
        public SetTestLoadCommand()
        {
        }

        public SetTestLoadCommand(StaticTestProgressStateDto state, int rangeNo, bool isDefault) : this()
        {
            State = state;
            RangeNo = rangeNo;
            IsDefault = isDefault;
        }

        public StaticTestProgressStateDto State { get; }
        public int RangeNo { get; }
        public bool IsDefault { get; }
    }
}
