using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// The certification case (equipment case) chosen for the certificate and the equipment of it
    /// selected for the tests.
    /// </summary>
    [Serializable]
    public class CertificationCaseEquipment
    {
        public CertificationCaseEquipment()
        {
            Equipments = new List<CaseEquipment>();
        }

        public CertificationCaseEquipment(CertificationCase certificationCase, IEnumerable<TitratorEquipmentBase> equipments)
        {
            CertificationCase = certificationCase;
            Equipments = equipments.Select(x => new CaseEquipment { Equipment = x }).ToList();
        }

        /// <summary> The selection screen's case, named by its case number. </summary>
        public CertificationCaseEquipment(string caseNumber, IEnumerable<TitratorEquipmentBase> equipments)
            : this(new CertificationCase { CaseNumber = caseNumber }, equipments)
        {
        }

        public CertificationCase CertificationCase { get; set; }

        public List<CaseEquipment> Equipments { get; set; }

        public IEnumerable<TitratorEquipmentBase> GetEquipment(Common.Models.EquipmentType type)
        {
            return Equipments.Select(x => x.Equipment).Where(x => x != null && x.Type == type);
        }
    }

    [Serializable]
    public class CaseEquipment
    {
        public TitratorEquipmentBase Equipment { get; set; }
    }
}
