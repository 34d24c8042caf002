/*
 * Wraps an ArmService equipment class, keeping the original object for Class and copying its Name
 * into a settable property.
 */
using ArmClass = PRIRONOR.Certificates.Common.ArmService.EquipmentClass;

namespace PRIRONOR.Certificates.Common.Models
{
    public class EquipmentClass
    {
        private readonly ArmClass _class;

        public EquipmentClass(ArmClass cls)
        {
            _class = cls;
            Name = cls.Name;
        }

        public ArmClass Class
        {
            get { return _class; }
        }

        public string Name { get; set; }
    }
}
