/*
 * Builds a TestSetupsResponse that says, for each of four test kinds, whether the test runs,
 * whether that choice is locked, which setup is selected and which candidate setups are offered.
 * Callers first set inputs through the fluent methods, which only store or accumulate them, and
 * then call Build. Build starts from the selected-test flags and fills the selected setups from
 * the current tests model. It then appends candidates in a fixed order: as-found, spec, then
 * imported. Last, it sorts or trims the candidates by source priority, and lock states come from
 * finished tests and from the stage combination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.EP.Models.Specification;
using PRIRONOR.Certificates.EP.Models.TestDetails;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.TestDetails.Queries.Handlers
{
    /// <summary>
    /// Fields hold per-request state and Build never resets them, so one instance reused for a
    /// second Build carries the spec and imported entries from earlier calls into it.
    /// </summary>
    internal class TestSetupsResponseBuilder
    {
        /// <summary>
        /// A higher number wins in PrioritizeTestSetups: Manual (3) beats Import (2), which beats
        /// AsFound (1) and Spec (0). A Source missing from this map makes the indexer throw
        /// KeyNotFoundException while sorting.
        /// </summary>
        private static readonly Dictionary<TestSource, uint> _priorityMap = new Dictionary<TestSource, uint>
        {
            { TestSource.Spec, 0 },
            { TestSource.AsFound, 1 },
            { TestSource.Import, 2 },
            { TestSource.Manual, 3 }
        };

        private readonly ITypeMapper _typeMapper;

        private TestDetailsModel _testDetailsModel;
        private TestsModel _testModel;
        private TestsModel _asFoundSource;
        /// <summary>
        /// Spec entries accumulate across WithSpecDataSource calls through AddRange, duplicates
        /// included; AddSpecDataSource removes them per kind.
        /// </summary>
        private List<TestSetupSpec> _specData = new List<TestSetupSpec>();
        /// <summary>
        /// The imported sets use TestSetupDtoEqualityComparer, so a setup passed in several
        /// From-Acc calls is stored once, as that comparer decides.
        /// </summary>
        private HashSet<RepeatabilityTestSetupDto> _accRepTests = new HashSet<RepeatabilityTestSetupDto>(new TestSetupDtoEqualityComparer<RepeatabilityTestSetupDto>());
        private HashSet<EccentricityTestSetupDto> _accEccTests = new HashSet<EccentricityTestSetupDto>(new TestSetupDtoEqualityComparer<EccentricityTestSetupDto>());
        private HashSet<LinearityTestSetupDto> _accLinTests = new HashSet<LinearityTestSetupDto>(new TestSetupDtoEqualityComparer<LinearityTestSetupDto>());
        private HashSet<SensitivityTestSetupDto> _accSensTests = new HashSet<SensitivityTestSetupDto>(new TestSetupDtoEqualityComparer<SensitivityTestSetupDto>());
        /// <summary>
        /// _stage is the stage being answered for, while _stages is read as a flag set in Build to
        /// see whether the certificate has an as-found stage.
        /// </summary>
        private CertificateStage _stage;
        private CertificateStages _stages;

        public TestSetupsResponseBuilder(ITypeMapper typeMapper)
        {
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public TestSetupsResponseBuilder WithTestDetailsModel(TestDetailsModel testDetailsModel)
        {
            this._testDetailsModel = testDetailsModel;
            return this;
        }

        public TestSetupsResponseBuilder WithTestModel(TestsModel testsModel)
        {
            _testModel = testsModel;
            return this;
        }

        public TestSetupsResponseBuilder WithAsFoundSource(TestsModel asFoundModel)
        {
            _asFoundSource = asFoundModel;
            return this;
        }

        public TestSetupsResponseBuilder WithSpecDataSource(IEnumerable<TestSetupSpec> specData)
        {
            if (specData == null)
            {
                throw new ArgumentNullException(nameof(specData));
            }

            _specData.AddRange(specData);
            return this;
        }

        public TestSetupsResponseBuilder InStage(CertificateStage stage)
        {
            _stage = stage;
            return this;
        }

        public TestSetupsResponseBuilder WithinStages(CertificateStages stages)
        {
            _stages = stages;
            return this;
        }

        internal TestSetupsResponseBuilder WithRepeatabilityTestsFromAcc(IEnumerable<RepeatabilityTestSetupDto> repTests)
        {
            if (repTests == null)
            {
                throw new ArgumentNullException(nameof(repTests));
            }

            _accRepTests.UnionWith(repTests);
            return this;
        }

        internal TestSetupsResponseBuilder WithEccentricityTestsFromAcc(IEnumerable<EccentricityTestSetupDto> eccTests)
        {
            if (eccTests == null)
            {
                throw new ArgumentNullException(nameof(eccTests));
            }

            _accEccTests.UnionWith(eccTests);
            return this;
        }

        internal TestSetupsResponseBuilder WithLinearityTestsFromAcc(IEnumerable<LinearityTestSetupDto> linTests)
        {
            if (linTests == null)
            {
                throw new ArgumentNullException(nameof(linTests));
            }

            _accLinTests.UnionWith(linTests);
            return this;
        }

        internal TestSetupsResponseBuilder WithSensitivityTestsFromAcc(IList<SensitivityTestSetupDto> sensitivityTests)
        {
            if (sensitivityTests == null)
            {
                throw new ArgumentNullException(nameof(sensitivityTests));
            }

            _accSensTests.UnionWith(sensitivityTests);
            return this;
        }

        public TestSetupsResponse Build()
        {
            // calType is false when the stages include AsFound. In that case, eccentricity and
            // linearity execute flags are locked for any stage other than AsFound.
            var calType = !_stages.HasFlag(CertificateStages.AsFound);

            // Lockable takes the value and then the locked flag. Repeatability and sensitivity
            // execute flags are always locked, and sensitivity also runs whenever linearity is
            // selected. With no details model, Initialized and every execute value are false.
            // Example: the stages include AsFound, the stage is not AsFound and no test is done,
            // so eccentricity's locked flag is false || (true && true) = true.
            var result = new TestSetupsResponse
            {
                Initialized = _testDetailsModel?[_stage] != null,
                Repeatability = new TestSetupDetails<RepeatabilityTestSetupDto>
                {
                    ExecuteTest = new Lockable<bool>(_testDetailsModel?.SelectedTests.HasFlag(TestTypes.Repeatability) ?? false, true)
                },
                Eccentricity = new TestSetupDetails<EccentricityTestSetupDto>
                {
                    ExecuteTest = new Lockable<bool>(_testDetailsModel?.SelectedTests.HasFlag(TestTypes.Eccentricity) ?? false, (_testModel?.AnyTestDone ?? false) || (!calType && (_stage != CertificateStage.AsFound)))
                },
                Linearity = new TestSetupDetails<LinearityTestSetupDto>
                {
                    ExecuteTest = new Lockable<bool>(_testDetailsModel?.SelectedTests.HasFlag(TestTypes.Linearity) ?? false, (_testModel?.AnyTestDone ?? false) || (!calType && (_stage != CertificateStage.AsFound)))
                },
                Sensitivity = new TestSetupDetails<SensitivityTestSetupDto>
                {
                    ExecuteTest = new Lockable<bool>((_testDetailsModel?.SelectedTests.HasFlag(TestTypes.Sensitivity) ?? false) || (_testDetailsModel?.SelectedTests.HasFlag(TestTypes.Linearity) ?? false), true)
                }
            };

            // Selected setups come only from the current tests model; without it they keep the
            // response's defaults.
            if (_testModel != null)
            {
                SetSelectedTests(result, _testModel);
            }

            if (_asFoundSource != null)
            {
                // As-found candidates go in first, so spec entries with the same Id are skipped in
                // AddSpecDataSource.
                AddAsFoundSource(result, _asFoundSource);
            }

            // Spec and imported candidates lock once any current test is done; a missing tests
            // model counts as nothing done.
            AddSpecDataSource(result, _specData, _testModel?.AnyTestDone ?? false);

            AddImportedSource(result, _testModel?.AnyTestDone ?? false);

            // This step must run after every source is added, because it reorders all candidates
            // and drops all but one for the single-setup kinds.
            PrioritizeTestSetups(result);

            return result;
        }

        private void SetSelectedTests(TestSetupsResponse result, TestsModel model)
        {
            // Entries mapped from setup info are listed ahead of those mapped from finished tests,
            // then collapsed by Id so each Id appears once.
            result.Repeatability.SelectedTests = model.RepeatabilityTestSetup.Select(x => _typeMapper.Map<IRepeatabilityTestSetupInfo, RepeatabilityTestSetupDto>(x))
                .Union(model.RepeatabilityTests.Values
                    .Select(x => _typeMapper.Map<RepeatabilityTestModel, RepeatabilityTestSetupDto>(x)))
                .Distinct((x, y) => x.Id == y.Id, dto => dto.Id.GetHashCode()).ToList();

            // The setup info is preferred, and the finished test is mapped only when the first
            // mapping yields null; the same pattern repeats for linearity and sensitivity.
            result.Eccentricity.SelectedTest = _typeMapper.Map<IEccentricityTestSetupInfo, EccentricityTestSetupDto>(model.EccentricityTestSetup) ??
                                                _typeMapper.Map<EccentricityTestModel, EccentricityTestSetupDto>(model.Eccentricity);

            result.Linearity.SelectedTest = _typeMapper.Map<ILinearityTestSetupInfo, LinearityTestSetupDto>(model.LinearityTestSetup) ??
                                            _typeMapper.Map<LinearityTestModel, LinearityTestSetupDto>(model.Linearity);

            result.Sensitivity.SelectedTest = _typeMapper.Map<ISensitivityTestSetupInfo, SensitivityTestSetupDto>(model.SensitivityTestSetup) ??
                                                _typeMapper.Map<SensitivityTestModel, SensitivityTestSetupDto>(model.Sensitivity);
        }

        /// <summary>
        /// Each DTO is mapped onto an instance preset with Source AsFound, which gives it priority
        /// 1 in PrioritizeTestSetups.
        /// </summary>
        private void AddAsFoundSource(TestSetupsResponse response, TestsModel asFoundModel)
        {
            // Every as-found repeatability test is offered, an added one too (no test of this version
            // comes from calibrations). As-found repeatability entries are never locked, unlike the
            // single-setup tests below, which lock once any as-found test is done.
            response.Repeatability.AvailableTests.Add(asFoundModel.RepeatabilityTests.Values
                .Select(x => new Lockable<RepeatabilityTestSetupDto>(_typeMapper.Map<RepeatabilityTestModel, RepeatabilityTestSetupDto>(x, new RepeatabilityTestSetupDto { Source = TestSource.AsFound }), false)));
            // A single-setup kind gets no as-found candidate when the as-found model lacks that
            // test.
            if (asFoundModel.Eccentricity != null)
            {
                response.Eccentricity.AvailableTests.Add(new Lockable<EccentricityTestSetupDto>(_typeMapper.Map<EccentricityTestModel, EccentricityTestSetupDto>(asFoundModel.Eccentricity, new EccentricityTestSetupDto { Source = TestSource.AsFound }), asFoundModel.AnyTestDone));
            }

            if (asFoundModel.Linearity != null)
            {
                response.Linearity.AvailableTests.Add(new Lockable<LinearityTestSetupDto>(_typeMapper.Map<LinearityTestModel, LinearityTestSetupDto>(asFoundModel.Linearity, new LinearityTestSetupDto { Source = TestSource.AsFound }), asFoundModel.AnyTestDone));
            }

            if (asFoundModel.Sensitivity != null)
            {
                response.Sensitivity.AvailableTests.Add(new Lockable<SensitivityTestSetupDto>(_typeMapper.Map<SensitivityTestModel, SensitivityTestSetupDto>(asFoundModel.Sensitivity, new SensitivityTestSetupDto { Source = TestSource.AsFound }), asFoundModel.AnyTestDone));
            }
        }

        /// <summary>
        /// Only spec entries of the matching kind are taken, and any whose Id already appears among
        /// that kind's candidates (at this point the as-found ones) is skipped. Eccentricity,
        /// linearity and sensitivity are deduplicated by spec Id before mapping and again by
        /// comparer after it.
        /// </summary>
        private void AddSpecDataSource(TestSetupsResponse response, IList<TestSetupSpec> specDataTests, bool locked)
        {
            // Repeatability spec entries are deduplicated only after mapping, by the comparer. So
            // two spec entries with one Id survive as two candidates if their mapped DTOs differ
            // under that comparer.
            response.Repeatability.AvailableTests.Add(specDataTests.Where(x => !response.Repeatability.AvailableTests.Any(t => t.Value.Id == x.Id) && x.Type == TestTypeSpec.Repeatability)
                .Select(x => _typeMapper.Map<TestSetupSpec, RepeatabilityTestSetupDto>(x)).Distinct(new TestSetupDtoEqualityComparer<RepeatabilityTestSetupDto>())
                .Select(x => new Lockable<RepeatabilityTestSetupDto>(x, locked)));
            response.Eccentricity.AvailableTests.Add(specDataTests.Where(x => !response.Eccentricity.AvailableTests.Any(t => t.Value.Id == x.Id) && x.Type == TestTypeSpec.Eccentricity)
                .Distinct((x, y) => x.Id == y.Id, x => x.Id.GetHashCode())
                .Select(x => _typeMapper.Map<TestSetupSpec, EccentricityTestSetupDto>(x)).Distinct(new TestSetupDtoEqualityComparer<EccentricityTestSetupDto>())
                .Select(x => new Lockable<EccentricityTestSetupDto>(x, locked)));
            response.Linearity.AvailableTests.Add(specDataTests.Where(x => !response.Linearity.AvailableTests.Any(t => t.Value.Id == x.Id) && x.Type == TestTypeSpec.Linearity)
                .Distinct((x, y) => x.Id == y.Id, x => x.Id.GetHashCode())
                .Select(x => _typeMapper.Map<TestSetupSpec, LinearityTestSetupDto>(x)).Distinct(new TestSetupDtoEqualityComparer<LinearityTestSetupDto>())
                .Select(x => new Lockable<LinearityTestSetupDto>(x, locked)));
            response.Sensitivity.AvailableTests.Add(specDataTests.Where(x => !response.Sensitivity.AvailableTests.Any(t => t.Value.Id == x.Id) && x.Type == TestTypeSpec.Sensitivity)
                .Distinct((x, y) => x.Id == y.Id, x => x.Id.GetHashCode())
                .Select(x => _typeMapper.Map<TestSetupSpec, SensitivityTestSetupDto>(x)).Distinct(new TestSetupDtoEqualityComparer<SensitivityTestSetupDto>())
                .Select(x => new Lockable<SensitivityTestSetupDto>(x, locked)));
        }

        /// <summary>
        /// Imported candidates get no Id check against earlier candidates. Overlaps with as-found
        /// or spec entries stay in the list, and for single-setup kinds the priority sort then lets
        /// the imported one win.
        /// </summary>
        private void AddImportedSource(TestSetupsResponse response, bool locked)
        {
            response.Repeatability.AvailableTests.Add(_accRepTests.Select(x => new Lockable<RepeatabilityTestSetupDto>(x, locked)));
            response.Eccentricity.AvailableTests.Add(_accEccTests.Select(x => new Lockable<EccentricityTestSetupDto>(x, locked)));
            response.Linearity.AvailableTests.Add(_accLinTests.Select(x => new Lockable<LinearityTestSetupDto>(x, locked)));
            response.Sensitivity.AvailableTests.Add(_accSensTests.Select(x => new Lockable<SensitivityTestSetupDto>(x, locked)));
        }

        /// <summary>
        /// Repeatability keeps every candidate, while the other kinds keep at most one.
        /// </summary>
        private static void PrioritizeTestSetups(TestSetupsResponse result)
        {
            // Candidates are ordered by ascending test load, and ties go to the higher priority
            // first. Example: loads 10 (Spec), 5 (AsFound) and 10 (Import) come out as 5 AsFound,
            // 10 Import, 10 Spec.
            result.Repeatability.AvailableTests = result.Repeatability.AvailableTests
                .OrderBy(x => x.Value.Point.TestLoad.TestLoad)
                .ThenByDescending(x => _priorityMap[x.Value.Source])
                .ToList();

            // Only the highest-priority candidate is kept. OrderByDescending is stable, so among
            // equal sources the one added earliest wins. Example: AsFound plus Spec keeps AsFound,
            // and an empty list stays empty.
            result.Eccentricity.AvailableTests = result.Eccentricity.AvailableTests
                .OrderByDescending(x => _priorityMap[x.Value.Source]).Take(1)
                .ToList();

            // Same rule as eccentricity: an imported linearity setup displaces an as-found or spec
            // one.
            result.Linearity.AvailableTests = result.Linearity.AvailableTests
                .OrderByDescending(x => _priorityMap[x.Value.Source]).Take(1)
                .ToList();

            // Same single-winner rule for sensitivity, which needs the Source of every candidate
            // to be a key of _priorityMap.
            result.Sensitivity.AvailableTests = result.Sensitivity.AvailableTests
                .OrderByDescending(x => _priorityMap[x.Value.Source]).Take(1)
                .ToList();
        }
    }
}
