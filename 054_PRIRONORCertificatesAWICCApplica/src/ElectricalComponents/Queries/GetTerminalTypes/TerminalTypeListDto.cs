/*
 * Terminal manufacturer and model lists with no link between entries; unset lists stay null.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetTerminalTypes
{
    public class TerminalTypeListDto
    {
        public ReadOnlyCollection<string> Manufacturers { get; set; }
        public ReadOnlyCollection<string> Models { get; set; }
    }
}
