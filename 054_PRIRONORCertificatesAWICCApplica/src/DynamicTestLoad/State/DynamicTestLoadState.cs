/*
 * Holds a dynamic test load definition, passed straight to the AbstractState base, plus a settable
 * sequence of string-keyed integer pairs.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.State
{
    public class DynamicTestLoadState : AbstractState<DynamicTestLoadDefinitionDto>
    {
        /// <summary>
        /// The constructor never sets this, so it stays null until a caller assigns it.
        /// </summary>
        public IEnumerable<KeyValuePair<string, int>> DynamicallyTestedConveyorNumbers { get; set; }

        public DynamicTestLoadState(DynamicTestLoadDefinitionDto obj) : base(obj)
        {
        }
    }
}
