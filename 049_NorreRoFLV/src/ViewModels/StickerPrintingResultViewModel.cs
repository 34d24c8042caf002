/*
 * Pairs one PrintingResult with the StickerPrintingViewModel that produced it. It takes the
 * parent's certificate and screen name when constructed, reads and writes translations through the
 * parent, and contributes no messages or errors of its own.
 */
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.TD.Contracts.Printing;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.FLV.ViewModels
{
    public class StickerPrintingResultViewModel : FLVBaseViewModel
    {
        /// <summary>
        /// The parent must not be null, because its CurrentCertificate and ScreenName are read for
        /// the base constructor call.
        /// </summary>
        public StickerPrintingResultViewModel(StickerPrintingViewModel parent, PrintingResult printingResult) : base(parent.CurrentCertificate, parent.ScreenName)
        {
            ParentVM = parent;
            PrintingResult = printingResult;
        }

        /// <summary>
        /// Keeps no dictionary of its own, so any assignment here replaces the parent's
        /// translations too.
        /// </summary>
        public override TranslationDictionary Translations
        {
            get => ParentVM?.Translations;
            set
            {
                if (ParentVM != null)
                    ParentVM.Translations = value;
            }
        }

        public StickerPrintingViewModel ParentVM { get; }
        public PrintingResult PrintingResult { get; }

        public override FLVScreen ScreenType => FLVScreen.StickerPrinting;

        /// <summary>
        /// Both update hooks are empty, so nothing is pushed up to the parent.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }
        /// <summary>
        /// Returns an empty sequence rather than null.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
    }
}
