/*
 * Rebuilds an EP certificate domain model from its stored storage-model form. The one-argument Map
 * resolves a fresh domain model for the stored certificate id, service provider and code. It
 * silences both event dispatchers while doing so. The two-argument Map fills a model the caller
 * supplies and silences only the any-event dispatcher. Both end in the three-argument Map, which
 * registers the model in the repository and then copies stages, calibration notes, order number,
 * device, customer, display mode, weight sets and the AsFound tests in a fixed order. The private
 * helpers turn each stored test into a finished DTO that the resume broker adds to the AsFound
 * stage model.
 */
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.EP.Domain.Services;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;
using System;
using System.Linq;
using EpCertificateModel = PRIRONOR.Certificates.EP.Domain.EpCertificateModel;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;
using DeviceDisplayMode = PRIRONOR.Certificates.EP.Storage.Models.DeviceDisplayMode;
using DomainDeviceDisplayMode = PRIRONOR.Certificates.Shared.Domain.Device.DeviceDisplayMode;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;

using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.EP.Storage.Extensions;

using MassUnitOfMeasure = PRIRONOR.Certificates.EP.Storage.Models.Common.MassUnitOfMeasure;
using DomainMassUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure;

using DeviceType = PRIRONOR.Certificates.EP.Storage.Models.Common.DeviceType;
using DomainDeviceType = PRIRONOR.TD.Contracts.Devices.Enums.DeviceType;

using InstrumentType = PRIRONOR.Certificates.EP.Storage.Models.Common.InstrumentType;
using DomainInstrumentType = PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType;

using WeightSetType = PRIRONOR.Certificates.EP.Storage.Models.Common.WeightSetType;
using DomainWeightSetType = PRIRONOR.Certificates.Common.Models.WeightSetType;

using WeightSetClass = PRIRONOR.Certificates.EP.Storage.Models.Common.WeightSetClass;
using DomainWeightSetClass = PRIRONOR.Certificates.Shared.Enums.WeightSetClass;

using CertificateStages = PRIRONOR.Certificates.EP.Storage.Models.Common.CertificateStages;
using DomainCertificateStages = PRIRONOR.Certificates.Shared.Enums.CertificateStages;

using TestResult = PRIRONOR.Certificates.EP.Storage.Models.Common.TestResult;
using DomainTestResult = PRIRONOR.Certificates.Shared.Enums.TestResult;

using TestSource = PRIRONOR.Certificates.EP.Storage.Models.Common.TestSource;
using DomainTestSource = PRIRONOR.Certificates.Shared.Enums.TestSource;

using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Dto;

using DomainWeightSystem = PRIRONOR.Certificates.Common.Models.WeightSystem;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Shared.Domain.General;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Mapping
{
    /// <summary>
    /// Provides functionality to map <see cref="EpCertificate"/> to <see cref="EpCertificateModel"/>
    /// </summary>
    public class DomainMapper : ITypeMapper<EpCertificate, EpCertificateModel>
    {
        #region Private Fields

        /// <summary>
        /// Used only by the one-argument Map to obtain a fresh domain model for the stored
        /// certificate.
        /// </summary>
        private readonly IDomainModelResolver _domainModelResolver;


        /// <summary>
        /// Turns the stored certificate id into the typed id the resolver needs; its result is
        /// unwrapped with Value.
        /// </summary>
        private readonly ICertificateIdFactory _certificateIdFactory;
        /// <summary>
        /// Used with ConvertBack, so it maps the stored display mode back to the domain display
        /// mode.
        /// </summary>
        private readonly IEnumMapper<DomainDeviceDisplayMode, DeviceDisplayMode> _modeMapper;
        /// <summary>
        /// This and the next two mappers are all used with ConvertBack, turning each stored weight
        /// set's class, type and system into their domain counterparts.
        /// </summary>
        private readonly IEnumMapper<PRIRONOR.Certificates.Shared.Enums.WeightSetClass, WeightSetClass> _weightSetClassMapper;
        private readonly IEnumMapper<DomainWeightSetType, WeightSetType> _weightSetTypeMapper;
        private readonly IEnumMapper<DomainWeightSystem, PRIRONOR.Certificates.EP.Storage.Models.Common.WeightSystem> _weightSystemMapper;
        /// <summary>
        /// This field and the next three are not used by the mapper itself; they are handed through
        /// to WeightSetItemObject.Create for every stored weight.
        /// </summary>
        private readonly IWeightUnitConversion _unitConversion;
        private readonly IWeightDetailsProcess _weightDetails;
        private readonly IEnumConverter<PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure> _uomConverter;
        private readonly IPrecisionProvider _precisionProvider;
        /// <summary>
        /// Each Map call asks this factory, and the any-event factory below, for its own dispatcher
        /// rather than keeping one in a field.
        /// </summary>
        private readonly IDomainEventDispatcherFactory _domainDispatcherFactory;
        private readonly IAnyEventDispatcherFactory _dispatcherFactory;
        /// <summary>
        /// Passed into CalibrationInfoModel when stored calibration notes exist.
        /// </summary>
        private readonly IMachineTimeProvider _machineTimeProvider;
        /// <summary>
        /// All test data and the AsFound calibration date reach the domain model through this
        /// broker rather than through direct model setters.
        /// </summary>
        private readonly IDomainModelResumeBroker _domainModelBroker;
        /// <summary>
        /// The target model is added here before any of its data is set.
        /// </summary>
        private readonly IEntityRepository<EpCertificateModel> _certificateRepository;
        private readonly ITypeMapper _typeMapper;
        /// <summary>
        /// Converts storage enums to domain enums by type pair (Convert&lt;TStorage, TDomain&gt;),
        /// covering flags such as stages and test types as well as plain values.
        /// </summary>
        private readonly NorreRo.Common.Application.EnumConverters.IEnumMapper _enumMapper;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes new instance of <see cref="DomainMapper"/>
        /// </summary>
        public DomainMapper(
            IDomainModelResolver domainModelResolver,
            ICertificateIdFactory certificateIdFactory,
            IDomainEventDispatcherFactory domainDispatcherFactory,
            IAnyEventDispatcherFactory dispatcherFactory,
            IMachineTimeProvider machineTimeProvider,
            IDomainModelResumeBroker domainModelBroker,
            IEntityRepository<EpCertificateModel> certificateRepository,
            ITypeMapper typeMapper,
            NorreRo.Common.Application.EnumConverters.IEnumMapper enumMapper,
            IEnumMapper<DomainDeviceDisplayMode, DeviceDisplayMode> modeMapper,
            IEnumMapper<PRIRONOR.Certificates.Shared.Enums.WeightSetClass, WeightSetClass> weightSetClassMapper,
            IEnumMapper<DomainWeightSetType, WeightSetType> weightSetTypeMapper,
            IEnumMapper<DomainWeightSystem, PRIRONOR.Certificates.EP.Storage.Models.Common.WeightSystem> weightSystemMapper,
            IWeightUnitConversion unitConversion,
            IWeightDetailsProcess weightDetails,
            IEnumConverter<PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure> uomConverter,
            IPrecisionProvider precisionProvider)
        {
            // Every dependency is required: a null argument throws ArgumentNullException with the
            // parameter's name, so a mapper is never built half-wired.
            _domainModelResolver = domainModelResolver ?? throw new ArgumentNullException(nameof(domainModelResolver));
            _certificateIdFactory = certificateIdFactory ?? throw new ArgumentNullException(nameof(certificateIdFactory));
            _domainDispatcherFactory = domainDispatcherFactory ?? throw new ArgumentNullException(nameof(domainDispatcherFactory));
            _dispatcherFactory = dispatcherFactory ?? throw new ArgumentNullException(nameof(dispatcherFactory));
            _machineTimeProvider = machineTimeProvider ?? throw new ArgumentNullException(nameof(machineTimeProvider));
            _domainModelBroker = domainModelBroker ?? throw new ArgumentNullException(nameof(domainModelBroker));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _enumMapper = enumMapper ?? throw new ArgumentNullException(nameof(enumMapper));
            _modeMapper = modeMapper ?? throw new ArgumentNullException(nameof(modeMapper));
            _weightSetClassMapper = weightSetClassMapper ?? throw new ArgumentNullException(nameof(weightSetClassMapper));
            _weightSetTypeMapper = weightSetTypeMapper ?? throw new ArgumentNullException(nameof(weightSetTypeMapper));
            _weightSystemMapper = weightSystemMapper ?? throw new ArgumentNullException(nameof(weightSystemMapper));
            _unitConversion = unitConversion ?? throw new ArgumentNullException(nameof(unitConversion));
            _weightDetails = weightDetails ?? throw new ArgumentNullException(nameof(weightDetails));
            _uomConverter = uomConverter ?? throw new ArgumentNullException(nameof(uomConverter));
            _precisionProvider = precisionProvider ?? throw new ArgumentNullException(nameof(precisionProvider));
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Maps <paramref name="source"/> into new instance of <see cref="EpCertificateModel"/>
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        /// <exception cref="OriginalValueExistsException"></exception>
        public EpCertificateModel Map(EpCertificate source)
        {
            // Checked here, before the two dispatchers are created, so a null source throws
            // without any suppression being turned on.
            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Both dispatchers are new for this call, so silencing them does not touch dispatchers
            // used elsewhere.
            var anyDispatcher = _dispatcherFactory.CreateEventDispatcher();
            var domainDispatcher = _domainDispatcherFactory.CreateEventDispatcher();

            // The chained assignment silences both dispatchers at once, so resolving and filling
            // the model does not publish events for data that is only being restored.
            anyDispatcher.SuppressEvents = domainDispatcher.SuppressEvents = true;
            try
            {
                // The typed certificate id is unwrapped with Value and handed, together with both
                // silenced dispatchers, to the resolver. The resolved model therefore starts out
                // with event publishing switched off.
                var domainModel = _domainModelResolver.ResolveCertificateModel(_certificateIdFactory.CreateCertificateId(source.CertificateId).Value, source.ServiceProvider, source.Code, domainDispatcher, anyDispatcher);
                // The same silenced any-event dispatcher is passed on, so tests the broker adds
                // also raise no events.
                return Map(source, domainModel, anyDispatcher);
            }
            finally
            {
                // Runs even when resolving or mapping throws. It always sets false rather than
                // restoring an earlier value.
                anyDispatcher.SuppressEvents = domainDispatcher.SuppressEvents = false;
            }
        }

        /// <summary>
        /// Maps <paramref name="source"/> and <paramref name="initial"/> into <see cref="EpCertificateModel"/>
        /// </summary>
        /// <param name="source"></param>
        /// <param name="initial"></param>
        /// <returns></returns>
        /// <exception cref="OriginalValueExistsException"></exception>
        public EpCertificateModel Map(EpCertificate source, EpCertificateModel initial)
        {
            // No null check happens here; a null source or initial is caught by the three-argument
            // overload, which throws inside the try so the finally still runs.
            var anyDispatcher = _dispatcherFactory.CreateEventDispatcher();

            // Only the any-event dispatcher is silenced here. Whatever domain dispatcher the
            // caller's model already holds is left as it is.
            anyDispatcher.SuppressEvents = true;
            try
            {
                return Map(source, initial, anyDispatcher);
            }
            finally
            {
                // Unsilences the dispatcher whether mapping succeeded or threw.
                anyDispatcher.SuppressEvents = false;
            }
        }

        /// <summary>
        /// Maps <paramref name="source"/> and <paramref name="initial"/> into <see cref="EpCertificateModel"/>
        /// </summary>
        /// <param name="source"></param>
        /// <param name="initial"></param>
        /// <param name="dispatcher"></param>
        /// <returns></returns>
        /// <exception cref="OriginalValueExistsException"></exception>
        public EpCertificateModel Map(EpCertificate source, EpCertificateModel initial, IAnyEventDispatcher dispatcher)
        {
            #region Validation

            if (source is null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (initial is null)
            {
                throw new ArgumentNullException(nameof(initial));
            }

            if (dispatcher is null)
            {
                throw new ArgumentNullException(nameof(dispatcher));
            }

            // StagesPerformed is a flags value, so HasFlag passes whenever AsFound is among the
            // stages. A stored certificate without it is rejected before the model is touched or
            // registered.
            if (!source.Tests.StagesPerformed.HasFlag(PRIRONOR.Certificates.EP.Storage.Models.Common.CertificateStages.AsFound))
            {
                throw new NotSupportedException("Deserializing without AsFound model is not supported");
            }

            #endregion

            // The model is registered before any data is copied, blocking on the async call.
            // GetAwaiter().GetResult() rethrows the task's own exception rather than wrapping it
            // in an AggregateException.
            _certificateRepository.AddToRepository(initial).GetAwaiter().GetResult();

            // The stored stage flags are converted as a whole, so every stored stage flag carries
            // over to the domain stages in one call.
            initial.ChangeStages(_enumMapper.Convert<CertificateStages, DomainCertificateStages>(source.Tests.StagesPerformed));

            // Calibration notes are optional in storage; when absent the model's notes are left
            // untouched.
            if (!(source.CalibNotes is null))
            {
                initial.SetCalibrationNotes(new CalibrationInfoModel(source.CalibNotes.NextCalibDate, source.CalibNotes.Remarks, _machineTimeProvider));
            }

            initial.SetOrderNumber(source.OrderNo);

            // The device is built in one constructor call. The class is stored as text and parsed
            // by member name with Enum.Parse, which throws ArgumentException for text that names
            // no member (a numeric string is also accepted). The range projection below is a
            // deferred Select, so its lambda runs only when the enumerable is enumerated.
            initial.SetDevice(new WeighingDeviceModel(
                source.Device.DeviceId,
                source.Device.Model,
                source.Device.SerialNo,
                _enumMapper.Convert<DeviceType, DomainDeviceType>(source.Device.Type),
                _enumMapper.Convert<MassUnitOfMeasure, DomainMassUnitOfMeasure>(source.Device.UoM),
                _enumMapper.Convert<InstrumentType, DomainInstrumentType>(source.Device.InstrumentType),
                (PRIRONOR.TD.Contracts.Devices.Enums.DeviceClass)Enum.Parse(typeof(PRIRONOR.TD.Contracts.Devices.Enums.DeviceClass), source.Device.Class),
                source.Device.AlternateModel,
                source.Device.Manufacturer,
                source.Device.AssetNo,
                source.Device.AlternateAssetNo,
                source.Device.Ranges.Select(r =>
                {
                    // Each Create returns a result wrapper whose Value is read directly, and
                    // Capacity and DValue are read through Value, so a range missing either has no
                    // fallback.
                    WeighingRangeId rangeId = WeighingRangeId.Create(r.RangeNo).Value;
                    Numeric capacity = Numeric.Create(r.Capacity.Value);
                    Numeric d = Numeric.Create(r.DValue.Value);
                    // A zero e-value counts as absent. For example, EValue null or 0 gives e =
                    // null, while EValue 0.1 gives a Numeric of 0.1.
                    Numeric? e = (r.EValue is null || r.EValue.Value == 0M) ? (Numeric?)null : Numeric.Create(r.EValue.Value);
                    return new WeighingDeviceRangeModel(rangeId, capacity, d, e, false);
                }),
                new PRIRONOR.Certificates.Shared.Domain.DeviceLocation.DeviceLocationModel(
                    source.Device.CalibrationPlace.Building, 
                    source.Device.CalibrationPlace.Floor, 
                    source.Device.CalibrationPlace.Room)));

            // The terminal is optional and is attached to the device just set, so this must follow
            // SetDevice.
            if (!(source.Device.Terminal is null))
            {
                initial.Device.SetTerminal(new TerminalDataModel(source.Device.Terminal.AssetNo, source.Device.Terminal.Model, source.Device.Terminal.SerialNo));
            }

            // All customer fields are copied as stored; the contact is handled separately below.
            initial.SetCustomer(new PRIRONOR.Certificates.EP.Domain.CustomerData.CustomerModel(source.Customer.CustomerId, source.Customer.Names, source.Customer.Addresses, source.Customer.City,
                source.Customer.PostalCode, source.Customer.StateProvince, source.Customer.Country));

            // The contact is written onto initial.Customer, so it has to follow SetCustomer;
            // without a stored contact the property is not assigned.
            if (!(source.Customer.Contact is null))
            {
                initial.Customer.CustomerContact = new PRIRONOR.Certificates.EP.Domain.CustomerData.CustomerContactModel(source.Customer.Contact.Name, source.Customer.Contact.Email,
                source.Customer.Contact.Phone);
            }

            // The stored mode is mapped back and cast to the device-data display mode. The
            // high-resolution value is read only when the stored mode is HighRes; every other mode
            // passes null.
            initial.Tests.DisplayMode.ChangeDisplayMode((PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData.DeviceDisplayMode)_modeMapper.ConvertBack(source.Tests.Display.Mode), source.Tests.Display.Mode == DeviceDisplayMode.HighRes ? Numeric.Create(source.Tests.Display.HighResValue.Value) : (Numeric?)null);

            // A blank or whitespace-only imported id is treated as absent and not set.
            if (!string.IsNullOrWhiteSpace(source.Tests.ImportedCertId))
            {
                initial.Tests.SetImportedCertificateId(source.Tests.ImportedCertId, false).GetAwaiter().GetResult();
            }

            // Each stored set becomes a WeightSetEntity. Desc gives the first description from its
            // first entry and a second only when it holds exactly two entries: ["A","B"] gives "A"
            // and "B", ["A"] gives "A" and null, and ["A","B","C"] gives "A" and null. A stored
            // int order becomes a short and a missing order stays null. Default and Imported come
            // from tag flags, and each weight's result is unwrapped with Value.
            initial.Tests.AvailableWeightSets.SetSelectedWeightSets(source.Tests.SelectedWeightSets.Select(ws =>
                    WeightSetEntity.Create(
                        _weightSetTypeMapper.ConvertBack(ws.Type),
                        _weightSetClassMapper.ConvertBack(ws.Class),
                        _weightSystemMapper.ConvertBack(ws.System),
                        ws.EquipNo,
                        ws.CertNo,
                        ws.IssueDate,
                        ws.CalibDueDate,
                        ws.CalibLab,
                        ws.Desc?.Select(d => d)?.FirstOrDefault(),
                        ws.Desc?.Count == 2 ? ws.Desc?.Select(d => d).LastOrDefault() : null,
                        ws.Order is int order ? (short)order : default(short?),
                        ws.Tags.HasFlag(EquipmentTags.Default),
                        ws.Tags.HasFlag(EquipmentTags.Imported),
                        ws.Weights.Select(w => WeightSetItemObject.Create(_unitConversion, _weightDetails, _uomConverter, _precisionProvider, PRIRONOR.Certificates.Shared.Types.WeightId.Create(w.EquipNo, w.NominalInGrams, w.WeightNo).Value,
                                    w.NominalInGrams,
                                    _enumMapper.Convert<PRIRONOR.Certificates.EP.Storage.Models.Common.MassUnitOfMeasure, DomainMassUnitOfMeasure>(w.UoM),
                                    w.CmvInGrams,
                                    w.UncertaintyInGrams,
                                    w.ToleranceInGrams,
                                    w.Tags.HasFlag(WeightTags.WeightBasket),
                                    w.Desc).Value))
                        .Value
                    ));

            // Usage is changed through Selected, which is filled by the call above, so this loop
            // must run after it. Each stored set is marked in use by its equipment number.
            foreach (var weightSet in source.Tests.SelectedWeightSets)
            {
                initial.Tests.AvailableWeightSets.Selected.ChangeWeightSetUsage(weightSet.EquipNo, true);
            }

            // Set only after the selected sets exist, blocking on the async call.
            initial.Tests.AvailableWeightSets.SetUseCmvAsync(source.Tests.UseCmv).GetAwaiter().GetResult();

            // The AsFound flag was checked above, but the stored AsFound tests can still be null;
            // in that case no prior adjustment, tests or calibration date are restored.
            if (!(source.Tests.AsFound is null))
            {
                var asFound = source.Tests.AsFound;

                // A prior adjustment is optional; its stored type is converted to the domain
                // adjustment weight type.
                if (!(asFound.PriorAdjustment is null))
                {
                    initial.Tests.SetPriorAsFoundAdjustment(new SensitivityAdjustmentModel(_enumMapper.Convert<PRIRONOR.Certificates.EP.Storage.Models.AdjustmentType, PRIRONOR.Certificates.Shared.Domain.Device.AdjustmentWeightType>(asFound.PriorAdjustment.Type), asFound.PriorAdjustment.Note));
                }

                // The stored test-type flags become the first-stage tests to perform; the four
                // further arguments are all passed as null.
                initial.Tests.SetFirstStageTestsToPerform(_enumMapper.Convert<PRIRONOR.Certificates.EP.Storage.Models.Common.TestTypes, PRIRONOR.Certificates.Shared.Enums.TestTypes>(source.Tests.TestsPerformed), null, null, null, null);

                var asFoundModel = initial.Tests.AsFound;
                // The AsFound calibration date goes through the broker rather than a direct setter
                // on the stage model.
                _domainModelBroker.ChangeCalibrationDate(asFoundModel, asFound.CalibDate);

                // Repeatability tests are added one by one in stored order through the broker,
                // using the dispatcher that was passed in. A test added but not set up has no load
                // (nor title or smallest net weight) stored, which a restored test needs: it is
                // left out, and the summary offers to add it again.
                foreach (var test in asFound.Repeatability.Where(t => t.Point?.Load != null))
                {
                    // Each DTO is tagged with the AsFound stage, so its test id belongs to that
                    // stage, and it is added with the dispatcher passed into this overload.
                    _domainModelBroker.AddRepeatabilityTest(asFoundModel, MapRepeatability(test, Shared.Enums.CertificateStage.AsFound), dispatcher);
                }

                // Called after the loop whether or not any repeatability test passed the filter.
                asFoundModel.RepeatabilityTests.Finish();

                if (!(asFound.Eccentricity is null))
                {
                    // The stored eccentricity test is optional; when present it is added through
                    // the broker, blocking on the async call.
                    _domainModelBroker.AddEccentricityTest(asFoundModel, MapEccentricity(asFound.Eccentricity, Shared.Enums.CertificateStage.AsFound), dispatcher).GetAwaiter().GetResult();
                }

                if (!(asFound.Linearity is null))
                {
                    // Linearity is added in the same way when present.
                    _domainModelBroker.AddLinearityTest(asFoundModel, MapLinearity(asFound.Linearity, Shared.Enums.CertificateStage.AsFound), dispatcher).GetAwaiter().GetResult();
                }

                // The stored sensitivity test has the same stored type as linearity and is turned
                // into a SensitivityTestDto by MapSensitivity.
                if (!(asFound.Sensitivity is null))
                {
                    _domainModelBroker.AddSensitivityTest(asFoundModel, MapSensitivity(asFound.Sensitivity, Shared.Enums.CertificateStage.AsFound), dispatcher).GetAwaiter().GetResult();
                }
            }

            // Checked only after all AsFound data has been copied, so when this throws the model
            // has already been added to the repository and filled.
            if (!(source.Tests.AsLeft is null))
            {
                throw new NotSupportedException("Deserializing of AsLeft model is not supported");
            }

            // The same instance that was passed in is returned, now filled.
            return initial;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Builds a finished repeatability DTO with a single test point, numbered 1. The load
        /// object is built once and the same reference is given to both the test and its point.
        /// </summary>
        private RepeatabilityTestDto MapRepeatability(RepeatabilityTest test, PRIRONOR.Certificates.Shared.Enums.CertificateStage stage)
        {
            // The stored test id is combined with the stage, so the same stored id yields
            // different test ids for different stages.
            var testId = TestId.Create(test.TestId, stage).Value;
            var testPointId = TestPointId.Create(testId, 1).Value;
            // The stored load value feeds both the ranged TestLoad (unwrapped with Value) and the
            // Cmv numeric. Each used weight id is rebuilt from equipment number, nominal and
            // weight number.
            var testLoad = new TestLoadDto
            {
                TestLoad = test.Point.Load.Load.ToRangedNumeric().Value,
                Cmv = test.Point.Load.Load.ToNumeric(),
                UsedWeights = test.Point.Load.UsedWeightIds.Select(w => PRIRONOR.Certificates.Shared.Types.WeightId.Create(w.EquipNo, w.Nominal, w.WeightNo).Value).ToArray()
            };

            // IsFinished is always true, since only completed stored tests are restored. The
            // test's source is copied onto the point as well.
            return new RepeatabilityTestDto
            {
                IsFinished = true,
                Tare = test.Point.Tare.ToRangedNumeric(),
                TestId = testId,
                Title = test.Title,
                TestSource = _enumMapper.Convert<TestSource, DomainTestSource>(test.Source),
                TestLoad = testLoad,
                Point = new RepeatabilityTestPointDto
                {
                    Assessment = test.Point.Assessment.ToNumeric().Value,
                    IsRule41dApplied = test.Point.IsRule41dApplied,
                    PointId = testPointId,
                    Result = _enumMapper.Convert<TestResult, DomainTestResult>(test.Point.PointResult),
                    Tare = test.Point.Tare.ToRangedNumeric(),
                    TareVessel = test.Point.TareVessel is null ? null : new TareVesselDto
                    {
                        Desc = test.Point.TareVessel.Desc,
                        Id = test.Point.TareVessel.Id
                    },
                    TestLoad = testLoad,
                    Mean = test.Point.Mean.ToNumeric().Value,
                    MinimumWeight = test.Point.MinWeight.ToNumeric().Value,
                    Requirement = test.Point.Tolerance.ToNumeric().Value,
                    Source = _enumMapper.Convert<TestSource, DomainTestSource>(test.Source),
                    SmallestNetWeight = test.Point.SmallestNetWeight.ToRangedNumeric(),
                    StdDev = test.Point.StdDev.ToNumeric().Value,
                    Readings = test.Point.Readings.Select(r => new RepeatabilityTestReadingDto
                    {
                        ReadingId = TestReadingId.Create(testPointId, r.Position).Value,
                        TimeStamp = r.Indication.TimeStamp,
                        Indication = r.Indication.ToRangedNumeric()
                    }).ToArray()
                },
            };
        }

        /// <summary>
        /// Builds a finished linearity DTO with one point per stored point. Point ids come from
        /// each stored point number, and every point's source is copied from the test's source.
        /// </summary>
        private LinearityTestDto MapLinearity(LinearityTest test, PRIRONOR.Certificates.Shared.Enums.CertificateStage stage)
        {
            // The stage goes into the test id, and from there into every point id and reading id
            // built below.
            var testId = TestId.Create(test.TestId, stage).Value;

            // Each point's reading id is built from a point id created again from the same test id
            // and point number. Its position comes from the stored reading.
            return new LinearityTestDto
            {
                IsFinished = true,
                TestId = testId,
                TestSource = _enumMapper.Convert<TestSource, DomainTestSource>(test.Source),
                Result = _enumMapper.Convert<TestResult, DomainTestResult>(test.Result),
                Points = test.Points.Select(p => new LinearityTestPointDto
                {
                    PointId = TestPointId.Create(testId, p.PointNumber).Value,
                    Deviation = p.Deviation.ToNumeric(),
                    IsSensitivityPoint = p.IsSensitivity,
                    Result = _enumMapper.Convert<TestResult, DomainTestResult>(p.PointResult),
                    Tare = p.Tare.ToRangedNumeric(),
                    TestLoad = new TestLoadDto
                    {
                        TestLoad = p.Load.Load.ToRangedNumeric().Value,
                        Cmv = p.Load.Load.ToNumeric(),
                        UsedWeights = p.Load.UsedWeightIds.Select(w => PRIRONOR.Certificates.Shared.Types.WeightId.Create(w.EquipNo, w.Nominal, w.WeightNo).Value).ToArray()
                    },
                    Source = _enumMapper.Convert<TestSource, DomainTestSource>(test.Source),
                    Tolerance = p.Tolerance.ToNumeric().Value,
                    Reading = new LinearityTestReadingDto
                    {
                        ReadingId = TestReadingId.Create(TestPointId.Create(testId, p.PointNumber).Value, p.Reading.Position).Value,
                        TimeStamp = p.Reading.Indication.TimeStamp,
                        Value = p.Reading.Indication.ToRangedNumeric().Value,
                    }
                }).ToArray()
            };
        }

        /// <summary>
        /// Uses the same point projection as MapLinearity but calls Single(). The stored test must
        /// hold exactly one point; zero or several points throw InvalidOperationException.
        /// </summary>
        private SensitivityTestDto MapSensitivity(LinearityTest test, PRIRONOR.Certificates.Shared.Enums.CertificateStage stage)
        {
            // As in the other helpers, the stage is folded into the test id before any point id is
            // derived from it.
            var testId = TestId.Create(test.TestId, stage).Value;

            return new SensitivityTestDto
            {
                IsFinished = true,
                TestId = testId,
                TestSource = _enumMapper.Convert<TestSource, DomainTestSource>(test.Source),
                Result = _enumMapper.Convert<TestResult, DomainTestResult>(test.Result),
                Point = test.Points.Select(p => new LinearityTestPointDto
                {
                    PointId = TestPointId.Create(testId, p.PointNumber).Value,
                    Deviation = p.Deviation.ToNumeric(),
                    IsSensitivityPoint = p.IsSensitivity,
                    Result = _enumMapper.Convert<TestResult, DomainTestResult>(p.PointResult),
                    Tare = p.Tare.ToRangedNumeric(),
                    TestLoad = new TestLoadDto
                    {
                        TestLoad = p.Load.Load.ToRangedNumeric().Value,
                        Cmv = p.Load.Load.ToNumeric(),
                        UsedWeights = p.Load.UsedWeightIds.Select(w => PRIRONOR.Certificates.Shared.Types.WeightId.Create(w.EquipNo, w.Nominal, w.WeightNo).Value).ToArray()
                    },
                    Source = _enumMapper.Convert<TestSource, DomainTestSource>(test.Source),
                    Tolerance = p.Tolerance.ToNumeric().Value,
                    Reading = new LinearityTestReadingDto
                    {
                        ReadingId = TestReadingId.Create(TestPointId.Create(testId, p.PointNumber).Value, p.Reading.Position).Value,
                        TimeStamp = p.Reading.Indication.TimeStamp,
                        Value = p.Reading.Indication.ToRangedNumeric().Value,
                    }
                }).Single()
            };
        }

        /// <summary>
        /// Builds a finished eccentricity DTO with a single point, numbered 1. Reading ids come
        /// from each reading's platter location rather than a running position.
        /// </summary>
        private EccentricityTestDto MapEccentricity(EccentricityTest test, PRIRONOR.Certificates.Shared.Enums.CertificateStage stage)
        {
            var testId = TestId.Create(test.TestId, stage).Value;
            // The point number is fixed at 1 because the stored eccentricity test holds one point.
            var testPointId = TestPointId.Create(testId, 1).Value;
            // As with repeatability, one load object is built and shared by the test and its
            // point.
            var testLoad = new TestLoadDto
            {
                TestLoad = test.Point.Load.Load.ToRangedNumeric().Value,
                Cmv = test.Point.Load.Load.ToNumeric(),
                UsedWeights = test.Point.Load.UsedWeightIds.Select(w => PRIRONOR.Certificates.Shared.Types.WeightId.Create(w.EquipNo, w.Nominal, w.WeightNo).Value).ToArray()
            };

            // UseTare is read from the stored point and set on both the test and the point. The
            // receptor and shape enums come from the stored load receptor and platform shape.
            return new EccentricityTestDto
            {
                IsFinished = true,
                TestId = testId,
                TestSource = _enumMapper.Convert<TestSource, DomainTestSource>(test.Source),
                TestLoad = testLoad,
                Receptor = _enumMapper.Convert<Position, PRIRONOR.Certificates.Shared.Enums.Position>(test.LoadReceptor),
                Shape = _enumMapper.Convert<PlatformShape, PRIRONOR.Certificates.Shared.Enums.PlatformShape>(test.Shape),
                UseTare = test.Point.UseTare,
                Point = new EccentricityTestPointDto
                {
                    PointId = testPointId,
                    Result = _enumMapper.Convert<TestResult, DomainTestResult>(test.Point.PointResult),
                    TestLoad = testLoad,
                    Source = _enumMapper.Convert<TestSource, DomainTestSource>(test.Source),
                    Tolerance = test.Point.Tolerance.ToNumeric().Value,
                    UseTare = test.Point.UseTare,
                    MaximumDeviation = test.Point.MaxDeviation.ToNumeric().Value,
                    Readings = test.Point.Readings.Select(r => new EccentricityTestReadingDto
                    {
                        ReadingId = TestReadingId.Create(testPointId, r.PlatterLoc).Value,
                        TimeStamp = r.Indication.TimeStamp,
                        Deviation = r.Deviation.ToNumeric(),
                        Indication = r.Indication.ToRangedNumeric(),
                    }).ToArray()
                },
            };
        }

        #endregion Private Methods
    }
}
