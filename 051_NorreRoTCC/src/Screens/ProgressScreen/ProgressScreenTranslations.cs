/*
 * Holds the progress screen's display texts as string properties, each read and written through
 * the inherited Get and Set calls under a key equal to the property name. Init fills every
 * property with default English text by going through those same setters, so the defaults are
 * stored under the keys the getters read.
 */
using PRIRONOR.Translations;

namespace NorreRo.TCC.Screens.ProgressScreen
{
    [Translation("TCC", "ProgressScreen")]
    public class ProgressScreenTranslations : Translation
    {
        public ProgressScreenTranslations()
        {
        }

        /// <summary>
        /// The key passed to Get and the key passed to Set must be the same string; if only one
        /// side is renamed, the getter reads a key that the setter never writes.
        /// </summary>
        public string Header
        {
            get { return Get("Header"); }
            set { Set(value, "Header"); }
        }

        public string BuretteStrokeLengthLabel
        {
            get { return Get("BuretteStrokeLengthLabel"); }
            set { Set(value, "BuretteStrokeLengthLabel"); }
        } 

        public string BuretteStrokeLengthUnitLabel
        {
            get { return Get("BuretteStrokeLengthUnitLabel"); }
            set { Set(value, "BuretteStrokeLengthUnitLabel"); }
        }

        public string SkipAsLeftAction
        {
            get { return Get("SkipAsLeftAction"); }
            set { Set(value, "SkipAsLeftAction"); }
        }

        public string QuestionPerformAsLeftTests
        {
            get { return Get("QuestionPerformAsLeftTests"); }
            set { Set(value, "QuestionPerformAsLeftTests"); }
        }

        public string Yes
        {
            get { return Get("Yes"); }
            set { Set(value, "Yes"); }
        }

        public string No
        {
            get { return Get("No"); }
            set { Set(value, "No"); }
        }

        public string GeneratorInterfaceCalibration
        {
            get { return Get("GeneratorInterfaceCalibration"); }
            set { Set(value, "GeneratorInterfaceCalibration"); }
        }

        /// <summary>
        /// Each assignment below runs through a property setter, so for example Header = "Progress
        /// Screen" becomes Set("Progress Screen", "Header").
        /// </summary>
        protected override void Init()
        {
            Header = "Progress Screen";
            BuretteStrokeLengthLabel = "Burette Stroke";
            BuretteStrokeLengthUnitLabel = "μm";
            SkipAsLeftAction = "Perform As Left?";
            QuestionPerformAsLeftTests = "Do you want to perform As Left test(s) for the given component?";
            Yes = "Yes";
            No = "No";
            GeneratorInterfaceCalibration = "Generator Interface Calibration"; 
        }
    }
}
