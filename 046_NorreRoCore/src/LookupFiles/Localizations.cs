using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// The translated texts of the DCSR questions and answers of one language, read from
    /// LookupFiles\DcsrTranslations\&lt;language&gt;Localizations.xml.
    /// </summary>
    [XmlRoot("Localizations", Namespace = "", IsNullable = false)]
    public class Localizations
    {
        [XmlElement("QuestionLocalization", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<QuestionLocalization> QuestionLocalizations { get; set; } = new List<QuestionLocalization>();

        [XmlElement("AnswerLocalization", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<AnswerLocalization> AnswerLocalizations { get; set; } = new List<AnswerLocalization>();
    }

    public class QuestionLocalization
    {
        [XmlAttribute]
        public string QuestionID { get; set; }

        [XmlAttribute]
        public string QuestionText { get; set; }
    }

    public class AnswerLocalization
    {
        [XmlAttribute]
        public string AnswerID { get; set; }

        [XmlAttribute]
        public string AnswerText { get; set; }
    }
}
