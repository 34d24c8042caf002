/*
 * Carries the static test progress state needed to set a test load, on top of the generic
 * load-candidate command it extends.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetTestLoad
{
    public sealed record SetTestLoadCommand : SetTestLoadCommand<LoadCandidate>
    {
        public SetTestLoadCommand(StaticTestProgressStateDto State) => this.State = State;

        public StaticTestProgressStateDto State { get; init; }

        /// <summary>
        /// Lets callers unpack the command with positional syntax, for example var (state) =
        /// command.
        /// </summary>
        public void Deconstruct(out StaticTestProgressStateDto State)
        {
            State = this.State;
        }
    }
}
