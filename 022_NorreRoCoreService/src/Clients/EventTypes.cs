/*
 * String identifiers used as event type names, for sticker printing, saving, generation and
 * scrapping and for setting counters.
 */
namespace NorreRo.Core.Service.Clients
{
    public static class EventTypes
    {
        public const string StickerPrinting = "STICKER-PRINT";
        public const string StickerSaving = "STICKER-SAVE";
        public const string StickerGeneration = "STICKER-GENERATION";
        public const string StickerScraping = "STICKER-SCRAP";
        public const string CounterSetting = "COUNTER-SET";
    }
}
