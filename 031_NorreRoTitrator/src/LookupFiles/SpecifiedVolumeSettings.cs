/*
 * Allowed-model settings listing specified volumes, each serialized as a Volume element.
 */
using System.Collections.Generic;

namespace NorreRo.Titrator.LookupFiles
{
    public class SpecifiedVolumeSettings : AllowedModel
    {
        [System.Xml.Serialization.XmlArrayItem("Volume")]        
        public List<SpecifiedVolume> Volumes { get; set; }       
    }
}
