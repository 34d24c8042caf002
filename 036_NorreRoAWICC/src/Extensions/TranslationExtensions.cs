/*
 * Looks up a translation by key and falls back to the key itself when the lookup returns null. A
 * null translation throws ArgumentNullException.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Extensions
{
    public static class TranslationExtensions
    {
        public static string GetByKeyOrDefault(this Translation self, string key)
        {
            if(self == null)
            {
                throw new System.ArgumentNullException(nameof(self));
            }

            return self.GetByKey(key) ?? key;
        }
    }
}
