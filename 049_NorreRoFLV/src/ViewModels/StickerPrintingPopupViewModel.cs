/*
 * Gives the sticker printing popup the fixed translation name "StickerPrinting" and passes an
 * optional screen name through to the popup base.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.FLV.ViewModels
{
    public class StickerPrintingPopupViewModel : PopupBaseViewModel
    {
        public StickerPrintingPopupViewModel(string screenName = null) : base(screenName)
        {
        }

        public override string TranslationName => "StickerPrinting";
    }
}
