/*
 * Declares calculation and lookup contracts: the change in apparent mass from a difference and a
 * mass, a k factor from floored effective degrees of freedom, the values of an equipment attribute
 * optionally under a parent attribute, and a technician by ID.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Processes {
    public interface IChangeInApparentMassProcess {
        double GetChangeByDifferenceAndMass(double difference, double mass);
    }

    public interface IDegreeOfFreedomKFactorProcess {
        double GetKFactor(double flooredVEff);
    }

    public interface IEquipmentAttributesProcess {
        System.Collections.Generic.IList<string> GetAttributeValues(string equipmentType, string attributeName, string parentAttributeName = null);
    }

    public interface ITechnicianFactory {
        ITechnicianInfo CreateTechnician(string techId);
    }
}
