using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.LookupFiles
{
    [GeneratedCode("xsd", "4.0.30319.1")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot("AdditionalEquipments", Namespace = "", IsNullable = false)]
    public class AdditionalEquipmentRequirements : LookupFilesDeserilizer<AdditionalEquipmentRequirements>
    {
        private List<AdditionalEquipment> _equipmentField;

        public static IEnumerable<Tuple<EquipmentType, bool?>> GetAdditionalEquipments(bool isAccredited)
        {
            return Instance.Equipment
                .Where(equipment => equipment.IsAccredited.GetValueOrDefault(isAccredited) == isAccredited)
                .Select(equipment => new Tuple<EquipmentType, bool?>((EquipmentType)Enum.Parse(typeof(EquipmentType), equipment.Type),
                    equipment.IsThermometer));
        }

        public AdditionalEquipmentRequirements()
        {
            Equipment = new List<AdditionalEquipment>();
        }

        [XmlElement("AdditionalEquipment", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<AdditionalEquipment> Equipment
        {
            get { return _equipmentField; }
            set { _equipmentField = value; }
        }
    }
}
