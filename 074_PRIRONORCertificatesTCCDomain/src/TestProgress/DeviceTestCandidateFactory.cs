using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress
{
    internal class DeviceTestCandidateFactory : IDeviceTestCandidateFactory
    {
        /// <inheritdoc />
        public IReadOnlyCollection<CreateTestGroupCandidate> CreateTestGroupCandidates (IEnumerable<ComponentCandidate> candidates)
        {
            // Groups come out in the order of the input components, and each component's as-found
            // group comes before its verification group.
            return candidates.SelectMany (CreateTestGroupCandidates).ToReadOnlyCollection();
        }

        /// <inheritdoc />
        public IReadOnlyCollection<CreateTestGroupCandidate> CreateTestGroupCandidates (ComponentCandidate candidate)
        {
            // Only burette drives get one test per stroke length. Every other component type gets
            // one test per group with default options.
            return candidate.ComponentType switch
            {
                ComponentType.BuretteDrive => CreateTestsForBuretteDrive(candidate).ToReadOnlyCollection(),
                _ => CreateDefaultTestGroups(candidate).ToReadOnlyCollection()
            };
        }

        #region Методы (private static)

        /// <summary>Возвращает список групп тестов для драйвера сделанных на основе ТУ.</summary>
        /// <param name="source">Данные для формирования группы тестов.</param>
        private static IEnumerable<CreateTestGroupCandidate> CreateTestsForBuretteDrive (ComponentCandidate source)
        {
            // This is an iterator, so the null check runs when the sequence is first enumerated,
            // not when the method is called.
            source
                .ThrowIfNull ();

            var list = new List<TestRunOptions> ();

            // The 40 option is added before 65, so tests keep this order in every group.
            if (source.UseStrokeLength40)
            {
                list.Add (TestRunOptions.StrokeLength40);
            }

            if (source.UseStrokeLength65)
            {
                list.Add (TestRunOptions.StrokeLength65);
            }

            var candidates = list.ToArray();

            // With no stroke length selected, the drive gets no groups at all, not even as-found.
            // This also keeps the empty options array away from CreateTestGroupCandidate, which
            // rejects it.
            if (candidates.Length == 0)
            {
                yield break;
            }

            // Both stages use the same options, so the tests repeat. Example: both stroke lengths
            // and no skip give 2 groups of 2 tests, 4 in total.
            if (!source.SkipAsFound)
            {
                yield return CreateTestGroupCandidate (source, TestStage.AsFound, candidates);
            }

            yield return CreateTestGroupCandidate (source, TestStage.AsLeft, candidates);
        }

        /// <summary>Возвращает список групп тестов по умолчанию.</summary>
        /// <param name="source">Данные для формирования группы тестов.</param>
        private static IEnumerable<CreateTestGroupCandidate> CreateDefaultTestGroups (ComponentCandidate source)
        {
            // This is an iterator, so the null check runs only on enumeration.
            source
                .ThrowIfNull ();

            if (!source.SkipAsFound)
            {
                // Passing a single default value as params makes a one-element array, so each
                // group holds exactly one test.
                yield return CreateTestGroupCandidate (source, TestStage.AsFound, default(TestRunOptions));
            }

            yield return CreateTestGroupCandidate (source, TestStage.AsLeft, default(TestRunOptions));
        }

        /// <summary>Возвращает список групп тестов.</summary>
        /// <param name="source">Данные для формирования группы тестов.</param>
        /// <param name="stage">Стадия тестирования создаваемых тестов.</param>
        /// <param name="runOptions">Набор опций для создаваемых тестов.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source" /> or <paramref name="runOptions" /> is <see langword="null" />.</exception>
        private static CreateTestGroupCandidate CreateTestGroupCandidate (ComponentCandidate source,
            TestStage stage,
            params TestRunOptions[] runOptions)
        {
            source.ThrowIfNull ();
            // The array must be non-null and non-empty. Both callers make sure it holds at least
            // one element.
            runOptions.ThrowIfNullOrEmpty ();

            // Every test in the group copies the group's component id, type and stage, so tests
            // always match their group.
            var candidates = runOptions
                .Select (opt => CreateTestCandidate (source, stage, opt))
                .ToReadOnlyCollection();

            return new CreateTestGroupCandidate (source.ComponentId, source.ComponentType, stage, candidates, null);
        }

        /// <summary>Возвращает данные для создания теста.</summary>
        /// <param name="source">Данные для формирования группы тестов.</param>
        /// <param name="stage">Стадия тестирования создаваемых тестов.</param>
        /// <param name="runOptions">Набор опций для создаваемых тестов.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source" /> is <see langword="null" />.</exception>
        private static CreateTestCandidate CreateTestCandidate (
            ComponentCandidate source,
            TestStage stage,
            TestRunOptions runOptions)
        {
            source.ThrowIfNull ();

            return new CreateTestCandidate (
                source.ComponentId,
                source.ComponentType,
                stage,
                runOptions,
                null);
        }

        #endregion Методы (private static)
    }
}
