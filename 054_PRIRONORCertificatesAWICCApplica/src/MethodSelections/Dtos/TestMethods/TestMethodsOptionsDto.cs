/*
 * Lists the choices offered for test methods, set only at initialization; conveyor load options
 * are Lockable wrappers, while lane load options are plain nullable numbers.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods
{
    public sealed class TestMethodsOptionsDto
    {
        public IReadOnlyCollection<string> IndicationCollectMethodsOptions { get; init; }
        public IReadOnlyCollection<int?> LaneTestLoadOptions { get; init; }
        public IReadOnlyCollection<Lockable<int?>> ConveyorTestLoadOptions { get; init; }
    }
}
