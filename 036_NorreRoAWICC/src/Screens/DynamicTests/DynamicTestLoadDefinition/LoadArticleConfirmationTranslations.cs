/*
 * Holds the default title, warning text and two button labels for a prompt confirming that the
 * package inventory should be loaded from the device, which overwrites existing data. Init seeds
 * each property, and every property reads and writes through the base Get and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition
{
    [Translation("Awicc", "LoadArticleConfirmation")]
    public class LoadArticleConfirmationTranslations : Translation
    {
        protected override void Init()
        {
            LoadArticleTitle = "Loading the package inventory";
            Content = "Loading the package inventory from the device will overwrite existing MC+ data. Continue?";
            Continue = "Continue";
            Cancel = "Cancel";
        }

        public string LoadArticleTitle
        {
            get {return Get();}
            set { Set(value); }
        }
        
        public string Content
        {
            get {return Get();}
            set { Set(value); }
        }
        /// <summary>
        /// This is the same Get/Set wrapper as the other properties, only spread over more lines.
        /// </summary>
        public string Continue { get
        {
            return Get();
            
        }
        
        set
        {
            Set(value);
            
        }
        }

        public string Cancel
        {
            get {return Get();}
            set { Set(value); }
        }
    }
}
