/*
 * A bare exception type that carries no message or data.
 */
using System;

namespace NorreRo.Core.Common
{
    public class TranslationsNotFoundException : Exception
    {
        public TranslationsNotFoundException()
        {
        }
    }
}
