/*
 * Builds the eccentricity layout as axles of alternating section and mid-span positions, then
 * numbers their weight positions as test points. Both layout constructors run the translations
 * constructor first, which creates the empty axle list, then add axles and call
 * SetNumberOfTestPoints, which needs the axles complete. SelectedTestPoint holds the current point
 * and raises TestPointUpdated so listeners can refresh.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.ALROLIA.Models.Platform
{
    [System.Serializable()]
    public class Platform
    {
        public delegate void TestPointUpdateDelegate();
        private int _selectedTestPoint;

        /// <summary>
        /// Used alone it leaves Axles empty and NumberOfTestPoints at 0.
        /// </summary>
        public Platform(ObservableDictionary<string, string> translations)
        {
            Axles = new List<Axle>();
            Translations = translations;
        }

        public Platform(int sections, bool includeNearAndFar, bool includeMid, bool includeMidSpan, ObservableDictionary<string, string> translations) : this(translations)
        {
            Type = PlatformType.SinglePlatform;
            SetupSinglePlatform(sections, includeNearAndFar, includeMid, includeMidSpan);
            SetNumberOfTestPoints();
        }

        public Platform(int sections1, int sections2, int sections3, bool includeNearAndFar, bool includeMid, bool includeMidSpan, ObservableDictionary<string, string> translations)
            : this(translations)
        {
            Type = PlatformType.MultiAxle;
            SetupMultiAxle(sections1, sections2, sections3, includeNearAndFar, includeMid, includeMidSpan);
            SetNumberOfTestPoints();
        }

        public List<Axle> Axles { get; set; }
        public PlatformType Type { get; set; }
        public ObservableDictionary<string, string> Translations { get; set; }
        public byte[] ImageToStore { get; set; }

        public int SelectedTestPoint
        {
            get { return _selectedTestPoint; }
            // The event fires on every assignment, including one that repeats the current value.
            set
            {
                _selectedTestPoint = value;
                if (TestPointUpdated != null)
                {
                    TestPointUpdated();
                }
            }
        }
        public int NumberOfTestPoints { get; set; }
        public event TestPointUpdateDelegate TestPointUpdated;

        /// <summary>
        /// Rebuilt on each read: walks axles, then positions, taking a section's near, mid and far
        /// weights and a mid-span's mid weight, skipping any that were not created.
        /// </summary>
        private List<WeightPosition> TestPoints
        {
            get
            {
                List<WeightPosition> positions = new List<WeightPosition>();
                foreach (Axle axle in Axles)
                {
                    foreach (Position position in axle.Positions)
                    {
                        if (position is SectionPosition)
                        {
                            SectionPosition sectionPosition = position as SectionPosition;
                            if (sectionPosition.NearWeight != null) positions.Add(sectionPosition.NearWeight);

                            if (sectionPosition.MidWeight != null) positions.Add(sectionPosition.MidWeight);
                            if (sectionPosition.FarWeight != null) positions.Add(sectionPosition.FarWeight);
                        }
                        else if (position is MidSpanPosition)
                        {
                            MidSpanPosition sectionPosition = position as MidSpanPosition;
                            if (sectionPosition.MidWeight != null) positions.Add(sectionPosition.MidWeight);
                        }
                    }
                }
                return positions;
            }
        }

        /// <summary>
        /// Numbers weights 1-based in walk order and numbers each parent position the first time
        /// one of its weights appears. Example: one axle of 2 sections with all flags set has
        /// positions 0, 1, 2; section 0's near, mid, far become points 1 to 3 (position 1),
        /// mid-span 1's mid becomes point 4 (position 2), section 2's weights points 5 to 7
        /// (position 3), so NumberOfTestPoints is 7. Positions without weights get no number.
        /// </summary>
        private void SetNumberOfTestPoints()
        {
            int count = 0;
            List<WeightPosition> testPoints = TestPoints;
            foreach (var testPoint in testPoints)
            {
                int testPointNumber = testPoints.IndexOf(testPoint) + 1;
                testPoint.TestPoint = testPointNumber;

                if (testPoint.ParentPosition.PositionNumber == 0)
                {
                    count++;
                    testPoint.ParentPosition.PositionNumber = count;
                }
            }
            NumberOfTestPoints = testPoints.Count;
        }

        private void SetupMultiAxle(int sections1, int sections2, int sections3, bool includeNearAndFar, bool includeMid, bool includeMidSpan)
        {
            // sections * 2 - 1 slots leave one mid-span between each pair of sections, e.g. 3
            // sections give 5 positions; the third axle is added only for a positive count.
            Axles.Add(new Axle(0, sections1 * 2 - 1, includeNearAndFar, includeMid, includeMidSpan));
            Axles.Add(new Axle(1, sections2 * 2 - 1, includeNearAndFar, includeMid, includeMidSpan));
            if (sections3 > 0)
                Axles.Add(new Axle(2, sections3 * 2 - 1, includeNearAndFar, includeMid, includeMidSpan));
        }

        private void SetupSinglePlatform(int sections, bool includeNearAndFar, bool includeMid, bool includeMidSpan)
        {
            Axles.Add(new Axle(0, sections * 2 - 1, includeNearAndFar, includeMid, includeMidSpan));
        }
    }
}
