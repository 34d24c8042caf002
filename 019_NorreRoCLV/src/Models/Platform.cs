/*
 * Builds the layout of a platform from section counts. The layout has one or more axles, each a
 * linked list alternating section and mid-span positions, with weight positions placed on them
 * according to the include flags. After the layout is built, each weight position gets a
 * sequential test point number. Each position that holds a weight gets a sequential position
 * number, and both counts run across all axles in order. SelectedTestPoint holds the current test
 * point and raises TestPointUpdated when it is assigned.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.Models
{
    public class Platform
    {
        public Platform(ObservableDictionary<string, string> translations)
        {
            Axles = new List<Models.Axle>();
            Translations = translations;
        }

        /// <summary>
        /// Numbering must run after the axle is built, since it walks the positions just created.
        /// </summary>
        public Platform(int sections, bool includeNearAndFar, bool includeMid, bool includeMidSpan, ObservableDictionary<string, string> translations)
            : this(translations)
        {
            Type = PlatformType.SinglePlatform;
            SetupSinglePlatform(sections, includeNearAndFar, includeMid, includeMidSpan);
            SetNumberOfTestPoints();
        }

        /// <summary>
        /// Two axles are always added and a third only when sections3 is above zero; each axle gets
        /// the same include flags.
        /// </summary>
        public Platform(int sections1, int sections2, int sections3, bool includeNearAndFar, bool includeMid, bool includeMidSpan, ObservableDictionary<string, string> translations)
            : this(translations)
        {
            Type = PlatformType.SinglePlatform;
            SetupMultiAxle(sections1, sections2, sections3, includeNearAndFar, includeMid, includeMidSpan);
            SetNumberOfTestPoints();
        }

        public List<Axle> Axles { get; set; }
        public PlatformType Type { get; set; }
        public ObservableDictionary<string, string> Translations { get; set; }
        public byte[] ImageToStore { get; set; }

        public delegate void TestPointUpdateDelegate();
        public event TestPointUpdateDelegate TestPointUpdated;

        private int _selectedTestPoint;

        public int SelectedTestPoint
        {
            get { return _selectedTestPoint; }
            // The event fires on every assignment, even when the value is unchanged, and only when
            // a handler is attached.
            set
            {
                _selectedTestPoint = value;
                if (TestPointUpdated != null)
                    TestPointUpdated();
            }
        }

        public int NumberOfTestPoints { get; set; }

        /// <summary>
        /// Rebuilt on each read, in axle order and then position order; within a section position
        /// the order is near, mid, far, and this order fixes how test points are numbered.
        /// </summary>
        private List<WeightPosition> TestPoints
        {
            get
            {
                var result = new List<WeightPosition>();
                foreach (var axle in Axles)
                {
                    foreach (var position in axle.Positions)
                    {
                        if (position is SectionPosition)
                        {
                            var sectionPosition = position as SectionPosition;
                            if (sectionPosition.NearWeight != null)
                                result.Add(sectionPosition.NearWeight);
                            if (sectionPosition.MidWeight != null)
                                result.Add(sectionPosition.MidWeight);
                            if (sectionPosition.FarWeight != null)
                                result.Add(sectionPosition.FarWeight);
                        }
                        else if (position is MidSpanPosition)
                        {
                            var midspanPosition = position as MidSpanPosition;
                            if (midspanPosition.MidWeight != null)
                                result.Add(midspanPosition.MidWeight);
                        }

                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Numbers test points from 1 in TestPoints order and gives a position its number the first
        /// time one of its weights is met; positions with no weights keep 0. Example: one axle with
        /// 2 sections, near/far on, mid off and mid-span on gives positions S0, M1, S2. Its test
        /// points are S0 near 1, far 2, M1 mid 3, S2 near 4, far 5. Position numbers are 1, 2, 3
        /// and NumberOfTestPoints is 5.
        /// </summary>
        private void SetNumberOfTestPoints()
        {
            var positionNumber = 0;
            var tps = TestPoints;
            for (var i = 0; i < tps.Count; i++)
            {
                var wp = tps[i];
                wp.TestPoint = i + 1;
                // The check for 0 stops a section holding several weights from taking a new number
                // for each weight.
                if (wp.ParentPosition.PositionNumber == 0)
                    wp.ParentPosition.PositionNumber = ++positionNumber;
            }
            NumberOfTestPoints = tps.Count;
        }

        private void SetupMultiAxle(int sections1, int sections2, int sections3, bool includeNearAndFar, bool includeMid, bool includeMidSpan)
        {
            // An axle with n sections has 2n − 1 positions: the n sections with a mid-span between
            // each pair. A count of 0 gives an empty axle.
            Axles.Add(new Axle(0, (sections1 * 2) - 1, includeNearAndFar, includeMid, includeMidSpan));
            Axles.Add(new Axle(1, (sections2 * 2) - 1, includeNearAndFar, includeMid, includeMidSpan));
            if (sections3 > 0)
                Axles.Add(new Axle(2, (sections3 * 2) - 1, includeNearAndFar, includeMid, includeMidSpan));
        }

        private void SetupSinglePlatform(int sections, bool includeNearAndFar, bool includeMid, bool includeMidSpan)
        {
            Axles.Add(new Axle(0, (sections * 2) - 1, includeNearAndFar, includeMid, includeMidSpan));
        }

    }


    /// <summary>
    /// One axle of a platform; its positions are laid out once by the constructor.
    /// </summary>
    public class Axle
    {
        public Axle(int index, int positions, bool includeNearAndFar, bool includeMid, bool includeMidSpan)
        {
            Index = index;
            Positions = new LinkedList<Position>();
            for (var i = 0; i < positions; i++)
            {
                Position position;
                // Even indexes are sections and odd ones mid-spans. With 3 sections, indexes 0 to
                // 4 read section, mid-span, section, mid-span, section, and only indexes 0 and 4
                // are edges.
                if (i % 2 == 0)
                    position = new SectionPosition(i == 0 || i == positions - 1, i, includeNearAndFar, includeMid);
                else
                    position = new MidSpanPosition(i, includeMidSpan);
                Positions.AddLast(position);
            }
        }

        public int Index { get; set; }
        public LinkedList<Position> Positions { get; set; }
    }

    /// <summary>
    /// Base of both position kinds; the mid weight is created here so sections and mid-spans share
    /// it.
    /// </summary>
    public abstract class Position
    {
        protected Position(int index, bool includeMid)
        {
            Index = index;
            if (includeMid)
                MidWeight = new WeightPosition(this);
        }

        public int Index { get; set; }
        public int PositionNumber { get; set; }
        public WeightPosition MidWeight { get; set; }
    }

    public class SectionPosition : Position
    {
        public SectionPosition(bool isEdge, int index, bool includeNearAndFar, bool includeMid)
            : base(index, includeMid)
        {
            IsEdge = isEdge;

            if (includeNearAndFar)
            {
                NearWeight = new WeightPosition(this);
                FarWeight = new WeightPosition(this);
            }
        }

        public bool IsEdge { get; set; }
        public WeightPosition NearWeight { get; set; }
        public WeightPosition FarWeight { get; set; }
    }

    public class MidSpanPosition : Position
    {
        /// <summary>
        /// Its only weight is the base MidWeight, created when includeMidSpan is true.
        /// </summary>
        public MidSpanPosition(int index, bool includeMidSpan) : base(index, includeMidSpan) { }
    }

    /// <summary>
    /// A spot where a test weight is placed; the back reference to its position lets
    /// SetNumberOfTestPoints number positions from their weights.
    /// </summary>
    public class WeightPosition
    {
        public WeightPosition(Position position)
        {
            ParentPosition = position;
        }

        /// <summary>
        /// Zero until SetNumberOfTestPoints assigns a 1-based number.
        /// </summary>
        public int TestPoint { get; set; }
        public Position ParentPosition { get; set; }
    }
}
