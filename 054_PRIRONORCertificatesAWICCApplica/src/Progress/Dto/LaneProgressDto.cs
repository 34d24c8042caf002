/*
 * Records one lane's progress: its number, whether static and dynamic testing have finished, and
 * its conveyor items.
 */
#pragma warning disable 8618

using System.Collections.Generic;

using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto
{
    public class LaneProgressDto
    {
        public int LaneNumber { get; set; }
        /// <summary>
        /// This Maybe can hold no value at all, which is distinct from false; the dynamic flag
        /// below has only true and false.
        /// </summary>
        public Maybe<bool> StaticTestingCompleted { get; set; }
        public bool DynamicTestingCompleted { get; set; }
        public IReadOnlyCollection<ConveyorProgressDto> ConveyorItems { get; set; }
    }
}
