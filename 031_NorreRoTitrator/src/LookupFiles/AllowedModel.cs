/*
 * Model entry that adds a list of allowed boards. The XmlInclude attributes let XmlSerializer read
 * and write the four settings subclasses wherever an AllowedModel is declared.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace NorreRo.Titrator.LookupFiles
{
    [System.Xml.Serialization.XmlInclude(typeof(BuretteSummarySettings))]
    [System.Xml.Serialization.XmlInclude(typeof(DosingUnitSettings))]
    [System.Xml.Serialization.XmlInclude(typeof(SpecifiedVolumeSettings))]
    [System.Xml.Serialization.XmlInclude(typeof(TitratorEquipmentSettings))]
    public class AllowedModel : BaseAllowedModel
    {
        /// <summary>
        /// Each board is serialized as an AllowedBoard element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("AllowedBoard")]
        public List<string> AllowedBoards { get; set; }
    }
}
