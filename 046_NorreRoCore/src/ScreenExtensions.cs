/*
 * Turns a screen's pipe-separated Options text into Options values: GetOptions yields one value
 * per token, or an empty list when the text is null or empty, and GetOptionsAsEnum folds that list
 * into one value with bitwise OR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core
{
    public static class ScreenExtensions
    {
        public static IList<Options> GetOptions(this Screen screen)
        {
            if (!string.IsNullOrEmpty(screen.Options))
            {
                return screen.Options.Split('|').Select(TryParseOption).ToList();
            }

            return new List<Options>();
        }

        public static Options GetOptionsAsEnum(this Screen screen)
        {
            return screen.GetOptions().Aggregate(Options.None, (current, option) => current | option);
        }

        private static Options TryParseOption(string val)
        {
            // Parsing is case-sensitive; a token that doesn't parse, such as the empty one in
            // "A||B", becomes Options.None rather than throwing.
            return !Enum.TryParse(val, false, out Options opt) ? Options.None : opt;
        }
    }
}
