/*
 * Three separate loadcell choice lists with no link between entries; any list left unset stays
 * null.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetLoadcellTypes
{
    public class LoadcellTypeListDto
    {
        public ReadOnlyCollection<string> Manufacturers { get; set; }
        public ReadOnlyCollection<string> Models { get; set; }
        public ReadOnlyCollection<string> Types { get; set; }
    }
}
