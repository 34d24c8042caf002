using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Domain.Device;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace PRIRONOR.Certificates.Shared.Domain.Services.Rounding
{
    using TD = PRIRONOR.TD.Contracts.Devices.Enums;

    /// <summary>Provides information about features of an weighing instrument.</summary>
    public interface IDeviceInfoProvider
    {
        /// <summary>Range with the finest readability.</summary>
        WeighingRangeDto FinestRangeByReadability { get; }
        /// <summary>Range with the coarsest readability.</summary>
        WeighingRangeDto CoarsestRangeByReadability { get; }
        /// <summary>Range with the finest capacity.</summary>
        WeighingRangeDto FinestRangeByCapacity { get; }
        /// <summary>Range with the coarsest capacity.</summary>
        WeighingRangeDto CoarsestRangeByCapacity { get; }
        /// <summary>Returns the maximum capacity defined on the device.</summary>        
        Numeric GetMaxCapacity();
        /// <summary>Returns a weighing range containing a given value.</summary>
        WeighingRangeDto GetRangeForValueIfExists(decimal value);
        /// <summary>Returns a weighing range defined by a given readability value.</summary>
        WeighingRangeDto GetRangeByReadabilityValueIfExists(decimal readabiilty);
        /// <summary>Returns all weighing ranges defined on the device with a defined user readabilty resolution; if <paramref name="precision"/> &gt;= 0
        /// Otherwise retuns an empty list</summary>
        IEnumerable<WeighingRangeDto> GetRangesForPrecisionValue(int precision);
        /// <summary>Returns the next weighing range to a given weighing range ifj exists; otherwise null.</summary>   
        WeighingRangeDto GetNextRangeIfExists(WeighingRangeId range);
        /// <summary>Returns the next weighing range to a given weighing range ifj exists; otherwise null.</summary>        
        WeighingRangeDto GetNextRangeIfExists(WeighingRangeDto range);
        /// <summary>Returns the previous weighing range to a given weighing range ifj exists; otherwise null.</summary>
        WeighingRangeDto GetPreviousRangeIfExists(WeighingRangeId range);
        /// <summary>Returns the previous weighing range to a given weighing range ifj exists; otherwise null.</summary>
        WeighingRangeDto GetPreviousRangeIfExists(WeighingRangeDto range);
        /// <summary>Returns the weighing range specified by <paramref name="range"/>.</summary>
        WeighingRangeDto GetRangeIfExists(WeighingRangeId range);
        /// <summary>Returns the unit of mass used on the weighing instrument.</summary>
        TD.MassUnitOfMeasure GetDeviceUnitOfMeasure();
        /// <summary>Returns the instrument type (single range, multi range or double range etc.).</summary>
        TD.InstrumentType GetInstrumentType();
        /// <summary>Returns the current active resolution mode and the adapted last increment.</summary>
        (DeviceDisplayMode, Numeric?) GetDisplayMode();
        /// <summary>Returns the readability of a range in high-resolution weighing mode.</summary>
        Numeric GetHighResolutionedRangeReadability(WeighingRangeDto range);
        /// <summary>Returns the readability of a range in high-resolution weighing mode.</summary>
        Numeric GetHighResolutionedRangeReadability(WeighingRangeId range);
        /// <summary>Returns the weighing device informationt provided by the TD server.</summary>
        Task<WeighingDeviceDto> GetDeviceInfo(CancellationToken cancellationToken);
        /// <summary>Returns the device id of the connected weighing instrument.</summary>
        DeviceId GetDeviceId();
    }
}
