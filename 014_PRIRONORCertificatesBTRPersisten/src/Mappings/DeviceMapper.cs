/*
 * Turns a device-tests aggregate into one weighing device storage record. The device entity and
 * the test details are each converted by the injected mapper, and then a basic test is built point
 * by point. Each point pairs the as-found and as-left readings that share its point number and
 * copies their percent errors. Only the one-argument overload produces a result; mapping into an
 * existing record throws.
 */
using System;
using System.Linq;

using Castle.Windsor;

using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Persistence.Models.Common;
using PRIRONOR.Certificates.BTR.Persistence.Models.Device;
using PRIRONOR.Certificates.BTR.Persistence.Models.Test;
using PRIRONOR.Certificates.Shared.Domain;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Persistence.Mappings
{
    public class DeviceMapper : ITypeMapper<DeviceTestsAggregate, WeighingDeviceStorage>
    {
        /// <summary>
        /// Converts each nested part, such as device, test details, loads, readings and percent
        /// errors, so this class only assembles the parts.
        /// </summary>
        private readonly ITypeMapper _typeMapper;

        public DeviceMapper(ITypeMapper typeMapper)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        /// <summary>
        /// Example: as-found points 2, 1 and 3 with no as-left test give storage points 1, 2 and 3,
        /// each with AsLeft null. The order comes from OrderBy on the point number.
        /// </summary>
        public WeighingDeviceStorage Map(DeviceTestsAggregate source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            // The as-found test supplies the point list and test id when present, otherwise the
            // as-left test; if both are null, no test is built here.
            var test = source.AsFound ?? source.AsLeft;
            var device = _typeMapper.Map<Domain.Context.Devices.WeighingDeviceEntity, WeighingDeviceStorage>(source.Device);
            device.Tests = _typeMapper.Map<DeviceTestsAggregate, TestsDetailsStorage>(source);
            if (test != null) device.Tests.Test =
                new BasicTestStorage()
                {
                    TestId = test.Id.Id,
                    Points = new System.Collections.ObjectModel.Collection<BasicTestPointStorage>(
                        test.Points.Values.OrderBy(p => p.Id.PointNo)
                            .Select(p =>
                                {
                                    // Single throws if the other test lacks this point number or
                                    // holds it twice, so both tests must share the same point
                                    // numbers. The null-conditional yields null when that whole
                                    // test is absent.
                                    var asFound = source.AsFound?.Points.Values.Single(pt => pt.Id.PointNo == p.Id.PointNo);
                                    var asLeft = source.AsLeft?.Points.Values.Single(pt => pt.Id.PointNo == p.Id.PointNo);
                                    var point = new BasicTestPointStorage()
                                    {
                                        PointNumber = p.Id.PointNo,
                                        Load = _typeMapper.Map<ITestLoad, TestLoadStorage>(p.TestLoad),
                                        AsFound = asFound == null ? null : _typeMapper.Map<BasicTestPointIndicationEntity, TestReadingStorage>(asFound.Indication),
                                        AsLeft = asLeft == null ? null : _typeMapper.Map<BasicTestPointIndicationEntity, TestReadingStorage>(asLeft.Indication),
                                    };

                                    // A value here means asFound was found, so point.AsFound was
                                    // already set by the mapper above before its error is written.
                                    var asFoundError = asFound?.PercentError;
                                    if (asFoundError.HasValue)
                                        point.AsFound.PercentError = _typeMapper.Map<Numeric, DecimalDisplay>(asFoundError.Value);

                                    var asLeftError = asLeft?.PercentError;
                                    if (asLeftError.HasValue)
                                        point.AsLeft.PercentError = _typeMapper.Map<Numeric, DecimalDisplay>(asLeftError.Value);

                                    return point;
                                })
                            .ToList())
                };

            return device;
        }

        public WeighingDeviceStorage Map(DeviceTestsAggregate source, WeighingDeviceStorage initial)
        {
            // Callers must use the one-argument overload; merging into an existing record is
            // rejected.
            throw new NotSupportedException();
        }
    }
}
