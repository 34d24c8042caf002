/*
 * A named list of questions, with the name written as an XML attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DCSR.Models
{
    [Serializable()]
    public class ResultSet
    {
        [XmlAttribute]
        public string Name { get; set; }

        public List<Question> Questions { get; set; } = new List<Question>();
    }
}
