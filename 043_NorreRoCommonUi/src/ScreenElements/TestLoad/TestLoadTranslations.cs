/*
 * Supplies the English default texts for the translation set registered under the common category
 * as "TestLoad". Init assigns every default, and each property stores and reads its text through
 * the inherited Set and Get calls.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.ScreenElements.TestLoad
{
    [Translation(Category.Common, "TestLoad")]
    public class TestLoadTranslations : Translation
    {
        /// <summary>
        /// Runs the defaults through the property setters, so they are stored with the same Set
        /// call that a replacement text would use.
        /// </summary>
        protected override void Init()
        {
            TestLoad = "Test Load";
            Cmv = "CMV";
            TestLoadRequired = "Test load is required.";
            CouldNotFindWeightSets = "Could not find weight sets";
        }
        public string TestLoadRequired
        {
            get { return Get();  }
            set { Set(value); }
        }
        public string CouldNotFindWeightSets
        {
            get { return Get(); }
            set { Set(value); }
        }

        public string TestLoad
        {
            get { return Get();  }
            set { Set(value); }
        }

        public string Cmv
        {
            get { return Get(); }
            set { Set(value); }
        }
    }
}
