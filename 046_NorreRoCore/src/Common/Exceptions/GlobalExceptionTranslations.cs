/*
 * Supplies default English texts for global error and missing-translation messages through a
 * Translation subclass. Init assigns each default through the property setters. Each property
 * stores and reads its value through the base Set and Get, so the defaults sit in the same place
 * as any value set later.
 */
using System;
using PRIRONOR.Translations;

namespace NorreRo.Core.Common.Exceptions
{
    /// <summary>
    /// Default English texts for global error messages, under the "norrero"/"exception"
    /// translation key.
    /// </summary>
    [TranslationAttribute("norrero", "exception")]
    public class GlobalExceptionTranslations : Translation
    {
        /// <summary>
        /// Assigning through the properties, not through fields, routes the defaults into the base
        /// class storage that the getters read from.
        /// </summary>
        protected override void Init()
        {
            TranslationsNotFoundTitle = "Translations Not Found";
            TranslationsNotFoundMessage = "No Translations could be found.  Please ensure that the sync process has fully completed before continuing.";

            ErrorOccurredMessage = "An error has occurred and processing of the certificate cannot continue.";
            ErrorOccurredLogMessage = "Unhandled exception occured";
            Error = "Error";
        }

        /// <summary>
        /// No property has a backing field of its own. The getter calls the base Get and the setter
        /// calls the base Set, with no key passed explicitly.
        /// </summary>
        public String TranslationsNotFoundTitle
        {
            get { return Get(); }
            set { Set(value); }
        }

        public String TranslationsNotFoundMessage
        {
            get { return Get(); }
            set { Set(value); }
        }

        public String ErrorOccurredMessage
        {
            get { return Get(); }
            set { Set(value); }
        }
        public String ErrorOccurredLogMessage
        {
            get { return Get(); }
            set { Set(value); }
        }
        public String Error
        {
            get { return Get(); }
            set { Set(value); }
        }

    }
}
