/*
 * A list whose string indexer returns the first element with exactly that ElementName, otherwise
 * the first one that matches ignoring case, otherwise the default of T.
 */
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Core.Common
{
    public class NamedList<T> : List<T> where T : INamedElement
    {
        public object this[string name]
        {
            get
            {
                var element = this.FirstOrDefault(el => el.ElementName == name);

                return element != null ? element : this.FirstOrDefault(el => string.Equals(el.ElementName, name, System.StringComparison.InvariantCultureIgnoreCase));
            }
        }
    }
}
