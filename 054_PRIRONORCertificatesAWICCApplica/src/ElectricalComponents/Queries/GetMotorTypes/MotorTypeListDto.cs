/*
 * Motor choice lists, with VFD manufacturers and models kept in their own lists; nothing links
 * entries, and unset lists stay null.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetMotorTypes
{
    public class MotorTypeListDto
    {
        public ReadOnlyCollection<string> Manufacturers { get; set; }
        public ReadOnlyCollection<string> Models { get; set; }
        public ReadOnlyCollection<string> VFDManufacturers { get; set; }
        public ReadOnlyCollection<string> VFDModels { get; set; }
    }
}
