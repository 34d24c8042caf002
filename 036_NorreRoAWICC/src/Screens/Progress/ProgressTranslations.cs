/*
 * Supplies the English default texts for the progress screen and exposes each one as a string
 * property whose getter and setter go only through the base Translation's Get and Set. Init
 * assigns every default through those setters. The view models in this screen read some of these
 * properties inside ChangeableString lambdas and fill their numbered placeholders with
 * string.Format under the current culture.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.Progress
{
    [Translation("Awicc", "Progress")]
    public class ProgressTranslations : Translation
    {
        protected override void Init()
        {
            Title = "Progress";

            // The {0} in Lane and Conveyor takes the lane or conveyor number, so lane 2 reads
            // "Lane 2" and conveyor 3 reads "Conveyor 3".
            Lane = "Lane {0}";
            Conveyor = "Conveyor {0}";

            Length = "Length";
            StaticEccentricity = "Static Eccentricity";
            StaticRepeatability = "Static Repeatability";

            // Environment.NewLine splits this label over two lines, breaking after "Error".
            StaticEOI = "Static Error" + System.Environment.NewLine + "of Indication";

            DynamicRepeatability = "Dynamic Repeatability";
            DynamicEccentricity = "Dynamic Eccentricity";

            DynamicReproducibility = "Dynamic Reproducibility";
            StaticTest = "Static Test";
            DynamicTests = "Dynamic Test(s)";
            ArticleCalibration = "Article Calibration";

            Perform = "Perform";
            NA = "N/A";
            NotStarted = "Not started";
            Completed = "Completed";
            Pass = "Pass";
            InProgress = "In Progress";

            StaticTestingLaneCompletion = "Progress of Static Testing";
            DynamicTestingLaneCompletion = "Progress of Dynamic Testing";
            // {0} receives the whole formatted list of incomplete positions built by
            // ArticleDynamicTestingViewModel. When the positions span several lanes and conveyors,
            // that list itself starts with two line breaks.
            DynamicTestingArticleProgress = "Dyn. tests incomplete on {0}";
            DynamicTestingArticleCompletion = "Dynamic tests complete for this Package";
            // {0} is the lane number and {1} the conveyor position, so lane 1, position 2 gives
            // "L1/C2".
            LaneConveyorPosition = "L{0}/C{1}";
        }

        #region Properties

        /// <summary>
        /// Each property stores and reads its text only through the base class's Set and Get; no
        /// text is held in a field of this class.
        /// </summary>
        public string Title { get { return Get(); } set { Set(value); } }

        public string Conveyor { get { return Get(); } set { Set(value); } }
        public string Lane { get { return Get(); } set { Set(value); } }

        public string Length { get { return Get(); } set { Set(value); } }
        public string StaticRepeatability { get { return Get(); } set { Set(value); } }
        public string StaticEccentricity { get { return Get(); } set { Set(value); } }
        public string StaticEOI { get { return Get(); } set { Set(value); } }
        public string DynamicRepeatability { get { return Get(); } set { Set(value); } }
        public string DynamicEccentricity { get { return Get(); } set { Set(value); } }
        public string DynamicReproducibility { get { return Get(); } set { Set(value); } }
        public string StaticTest { get { return Get(); } set { Set(value); } }
        public string ArticleCalibration { get { return Get(); } set { Set(value); } }
        public string DynamicTests { get { return Get(); } set { Set(value); } }

        public string Perform { get { return Get(); } set { Set(value); } }
        public string NA { get { return Get(); } set { Set(value); } }
        public string NotStarted { get { return Get(); } set { Set(value); } }
        public string Completed { get { return Get(); } set { Set(value); } }
        public string Pass { get { return Get(); } set { Set(value); } }
        public string InProgress { get { return Get(); } set { Set(value); } }

        public string StaticTestingLaneCompletion { get { return Get(); } set { Set(value); } }
        public string DynamicTestingLaneCompletion { get { return Get(); } set { Set(value); } }
        public string DynamicTestingArticleProgress { get { return Get(); } set { Set(value); } }
        public string DynamicTestingArticleCompletion { get { return Get(); } set { Set(value); } }
        public string LaneConveyorPosition { get { return Get(); } set { Set(value); } }

        #endregion
    }
}
