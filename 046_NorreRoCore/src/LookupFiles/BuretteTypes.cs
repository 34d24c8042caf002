using NorreRo.Core.Common;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// This lookup file is a list of burette types.  A burette type is a sting that was
    /// orginaly used to create a object that was destroyed.  Currently these object/string are
    /// still being used.
    /// </summary>
    [XmlRoot("BuretteTypes", Namespace = "", IsNullable = false)]
    public class BuretteTypes : LookupFilesDeserilizer<BuretteTypes>
    {
        /// <summary>
        /// This mehtod reads the burette type lookup file and returns all the burette types.
        /// </summary>
        public static IEnumerable<string> GetAllBuretteTypes()
        {
            // Sorted with the default string comparison, so the order depends on the current
            // culture rather than the order in the file.
            return Instance.Types.OrderBy(x => x);
        }

        /// <summary>
        /// A list of burette type strings.
        /// </summary>
        [XmlElement("BuretteType", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<string> Types { get; set; }
    }
}
