/*
 * Builds the BTR specification data for a device from its test aggregate, either as a new object
 * or by overwriting one the caller passes in. Both overloads fill the device identity fields, map
 * one basic test through the injected test mapper and attach the mapped test conditions to it.
 * They then ask the device weight-set store whether weight sets apply to the next certificate, and
 * only then map the used selected weight sets into the result.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.SpecData;
using PRIRONOR.Certificates.BTR.Domain.Services;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BTR.Application.SpecData.Mapping
{
    public class SpecDataDeviceTestTypeMapper : ITypeMapper<DeviceTestsAggregate, BtrSpecData>
    {
        private readonly ITypeMapper _typeMapper;
        private readonly ITypeMapper<BasicTestEntity, BasicTestSpec> _testMapper;
        private readonly ITypeMapper<BasicTestConditionsObject, TestConditionsSpec> _conditionsMapper;
        private readonly ITypeMapper<WeightSetEntity, WeightSetIdSpec> _wsMapper;
        private readonly IDeviceWeightSetStoreService _deviceWeightSetStore;

        #region Constructor
        /// <summary>
        /// Every dependency is required, and a null argument throws ArgumentNullException naming
        /// that parameter.
        /// </summary>
        public SpecDataDeviceTestTypeMapper(ITypeMapper typeMapper,
                                            ITypeMapper<BasicTestEntity, BasicTestSpec> testMapper,
                                            ITypeMapper<BasicTestConditionsObject, TestConditionsSpec> conditionsMapper,
                                            ITypeMapper<WeightSetEntity, WeightSetIdSpec> wsMapper,
                                            IDeviceWeightSetStoreService deviceWeightSetStore)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _testMapper = testMapper ?? throw new ArgumentNullException(nameof(testMapper));
            _conditionsMapper = conditionsMapper ?? throw new ArgumentNullException(nameof(conditionsMapper));
            _wsMapper = wsMapper ?? throw new ArgumentNullException(nameof(wsMapper));
            _deviceWeightSetStore = deviceWeightSetStore ?? throw new ArgumentNullException(nameof(deviceWeightSetStore));
        }
        #endregion

        public BtrSpecData Map(DeviceTestsAggregate source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // The device id is taken from its Value, while class and unit of measure are stored as
            // their ToString text.
            var output = new BtrSpecData
            {
                DeviceId = source.Device.Id.Value,
                DeviceClass  = source.Device.Class.ToString(),
                DeviceUnitOfMeasure = source.Device.UnitOfMeasure.ToString(),
                BasicTest = _testMapper.Map(source.AsFound ?? source.AsLeft)
            };
            
            // Conditions are assigned after the test is mapped because they go onto the object the
            // test mapper returned, which therefore must not be null.
            output.BasicTest.TestConditions = _conditionsMapper.Map(source.TestConditions);

            // When the store answers false, SelectedWeightSets keeps the new object's default
            // value.
            if (_deviceWeightSetStore.GetStoreForNextCertificate(source.Device.Id))
            {
                // Only entries flagged Used are kept, in the order of Selected: three selected
                // sets with two used give a collection of two mapped ids.
                output.SelectedWeightSets =
                    new Collection<WeightSetIdSpec>(source.WeightSets.Selected.Where(ws => ws.Used)
                                                          .Select(ws => _wsMapper.Map(ws.WeightSet)).ToList());
            }

            return output;
        }

        /// <summary>
        /// Same mapping as the other overload, but it writes into initial and returns that same
        /// instance.
        /// </summary>
        public BtrSpecData Map(DeviceTestsAggregate source, BtrSpecData initial)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (initial == null) throw new ArgumentNullException(nameof(initial));

            initial.DeviceId = source.Device.Id.Value;
            initial.DeviceClass = source.Device.Class.ToString();
            initial.DeviceUnitOfMeasure = source.Device.UnitOfMeasure.ToString();
            initial.BasicTest = _testMapper.Map(source.AsFound ?? source.AsLeft);

            initial.BasicTest.TestConditions = _conditionsMapper.Map(source.TestConditions);

            // When the store answers false, whatever SelectedWeightSets initial already held is
            // kept unchanged.
            if (_deviceWeightSetStore.GetStoreForNextCertificate(source.Device.Id))
            {
                initial.SelectedWeightSets =
                    new Collection<WeightSetIdSpec>(source.WeightSets.Selected.Where(ws=> ws.Used)
                                                          .Select(ws => _wsMapper.Map(ws.WeightSet)).ToList());
            }

            return initial;
        }
    }
}
