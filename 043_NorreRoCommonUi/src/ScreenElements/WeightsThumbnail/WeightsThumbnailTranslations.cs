/*
 * Declares an empty translation class tagged with the Common and WeightsThumbnail attribute keys;
 * Init adds no entries.
 */
using PRIRONOR.Translations;
  
namespace NorreRo.CommonUi.ScreenElements.WeightsThumbnail
{
    [Translation("Common", "WeightsThumbnail")]
    public class WeightsThumbnailTranslations : Translation
    {
        protected override void Init()
        {
        }
    }
}
