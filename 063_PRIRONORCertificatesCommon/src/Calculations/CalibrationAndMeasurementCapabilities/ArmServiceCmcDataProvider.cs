/*
 * Adapts the ARM service's calibration and measurement capability records into contract objects.
 * The service is queried by customer location number and default service provider, and each
 * returned record is copied field by field into a new CalibrationAndMeasurementCapabilityContract.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Contracts.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.Common.Calculations.CalibrationAndMeasurementCapabilities
{
  public class ArmServiceCmcDataProvider : ICmcDataProvider
  {
    /// <summary>
    /// Set once by the constructor and never null after that, so
    /// GetCalibrationAndMeasurementCapabilities calls it without a check.
    /// </summary>
    private readonly IArmService _armService;

    public ArmServiceCmcDataProvider(IArmService armService)
    {
      // A null service is rejected here instead of failing later on the first query.
      _armService = armService ?? throw new ArgumentNullException(nameof(armService));
    }

    public IList<PRIRONOR.Certificates.Contracts.Common.CalibrationAndMeasurementCapabilityContract> GetCalibrationAndMeasurementCapabilities(string customerLocationNumber, string defaultServiceProvider)
    {
      // Both arguments pass through unchanged. The projection keeps the service's order and count,
      // including records flagged Deleted, and ToList builds the list before returning.
      return _armService.GetCmcsForCustomerLocationNumber(customerLocationNumber, defaultServiceProvider)
        .Select(x => new PRIRONOR.Certificates.Contracts.Common.CalibrationAndMeasurementCapabilityContract
        {
          Deleted = x.Deleted,
          InterpolationUnitOfMeasure1 = x.InterpolationUnitOfMeasure1,
          InterpolationUnitOfMeasure2 = x.InterpolationUnitOfMeasure2,
          InterpolationValue1 = x.InterpolationValue1,
          InterpolationValue2 = x.InterpolationValue2,
          LinearInterceptUnitOfMeasure = x.LinearInterceptUnitOfMeasure,
          LinearInterceptValue = x.LinearInterceptValue,
          LinearSlopeValue = x.LinearSlopeValue,
          ServerCmcId = x.ServerCmcId,
          ServiceProviderNumber = x.ServiceProviderNumber,
          StepUnitOfMeasure = x.StepUnitOfMeasure,
          StepValue = x.StepValue,
          Substitution = x.Substitution,
          TestLoadLessThanOrEqualValue = x.TestLoadLessThanOrEqualValue,
          TestLoadMoreThanValue = x.TestLoadMoreThanValue,
          UnitOfMeasureLessThanOrEqual = x.UnitOfMeasureLessThanOrEqual,
          UnitOfMeasureMoreThan = x.UnitOfMeasureMoreThan,
          WeightSetType = x.WeightSetType,
          WeightSetClass = x.WeightSetClass,
        }).ToList();
    }
  }
}
