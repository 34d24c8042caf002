using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Domain.Services
{
    /// <summary>
    /// CreateTestLoad takes a DTO plus a DeviceId, while both CreateTestLoadFromWeightSets
    /// overloads take no DeviceId parameter. The overloads differ only in whether the caller
    /// supplies the weight ids; the second takes them from the device weight set repository. Tare
    /// is nullable and may be left out. allowUnfilledLoad is passed to every build of a load from
    /// weight sets. Every method returns either the built test load or a validation state.
    /// </summary>
    public interface ITestLoadService
    {
        /// <summary>
        /// When a user is filling their load with weights (test points) they can select what they have and the loads aggregator (value object) will take
        /// in a strict list of weight ids and compute the total of the weights and if the mode is correct if they've selected the appropriate for the device mode
        /// eg: a DBL TL device has to have 2 loads (mode master) secondary weight id isn't required but if it's supplied it has to be an acceptable weight (weight id exists in CT_WeightPart_t) and it has to have
        /// to look up the weight part id corresponding to the weight id (device weighing type id).  That weight part (CT_Weight_t) has to have a part type of Weight Set (ID: 1000001) to be acceptable and part of the load.
        /// 
        /// OLD: In the old system, you send weight ids to AddWeight405RequestCommand and it computes the list of weight ids to send to the forwarded call to AddWeightRequestCommand
        /// There the loads are used to determine the total load value to be sent to the DB and unit is obtained based on spec unit (unit map)
        /// So if the old system consisted only of lb weights, and the units changed to kg, this call (405) would break because the framework finds out
        /// that the lb weights are incompatible with the kg spec.  However if the unit check is removed it throws an error for not having a big load box selected that matches the spec point count
        /// even though it doesn't really make sense that device could ever be weighed with a 1 platform test.  Another thing to check when working with this is making sure that the device
        /// can support the requested point count based on the configured loadbox type.  In all cases that I've seen we know that a device is either a master or not, so if the operator selects
        /// a weight that can be used (not a valid weight id or doesn't have a weight part id that is compatible or a part type that doesn't match weight part set (for a type 3 wouldn't that be a weight part number that doesn't have a weight part type id that is a xxx group?)
        /// then an error should be thrown and the operation should be cancelable to allow the user to select the correct weights.  In some cases a user should be able to see nominal weights without selecting wieghts that
        /// all match the requirements.  The requirements for weights is dependent on the weighing device in the certificate aggregate.
        /// </summary>
        Task<Result<ITestLoad, IValidationState>> CreateTestLoad(TestLoadDto testLoad, DeviceId deviceId, CancellationToken cancellationToken);

        /// <summary>
        /// Handles applying the specification to a load to calculate the test load and the tare load, and unit data
        /// </summary>
        Task<Result<ITestLoad, IValidationState>> CreateTestLoadFromWeightSets(RangedNumeric testLoadValue, IEnumerable<WeightId> usedWeightIds,
            RangedNumeric? tare, bool allowUnfilledLoad, CancellationToken cancellationToken);
        
        /// <summary>
        /// Handles applying the specification to a load to calculate the test load and the tare load, and unit data. Weights are obtained automatically from the device weight set repository.
        /// </summary>
        Task<Result<ITestLoad, IValidationState>> CreateTestLoadFromWeightSets(RangedNumeric testLoadValue,
            RangedNumeric? tare, bool allowUnfilledLoad, CancellationToken cancellationToken);
    }
}
