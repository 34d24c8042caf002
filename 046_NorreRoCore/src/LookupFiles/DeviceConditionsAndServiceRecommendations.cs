using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.DCSR.Models;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// The DCSR question catalogue, read from LookupFiles\DeviceConditionsAndServiceRecommendations.xml:
    /// per device type its question types, areas, groups, questions and their answers.
    /// </summary>
    [XmlRoot("DeviceConditionsAndServiceRecommendations", Namespace = "", IsNullable = false)]
    public class DeviceConditionsAndServiceRecommendations : LookupFilesDeserilizer<DeviceConditionsAndServiceRecommendations>
    {
        [XmlElement("DeviceType", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<DeviceTypeElement> DeviceTypes { get; set; } = new List<DeviceTypeElement>();

        /// <summary>
        /// The whole catalogue as report models; the question and answer texts of the language
        /// (DcsrTranslations) are set as their localized texts, the catalogue's text where the
        /// language has none.
        /// </summary>
        public static List<DeviceQuestions> GetAllDeviceQuestions(string languageCode)
        {
            var result = Instance.DeviceTypes.Select(d => new DeviceQuestions
            {
                DeviceType = (DeviceType)d.DeviceTypeValue,
                QuestionTypes = d.QuestionTypes.Select(qt => new QuestionType
                {
                    Name = qt.Name,
                    Areas = qt.Areas.Select(a => new Area
                    {
                        AreaName = a.Name,
                        Groups = a.Groups.Select(ToModel).ToList()
                    }).ToList()
                }).ToList()
            }).ToList();

            var questions = result.SelectMany(d => d.QuestionTypes).SelectMany(qt => qt.Areas)
                .SelectMany(a => a.Groups).SelectMany(g => g.Questions).ToList();
            if (questions.Count == 0)
            {
                return result;
            }

            var questionTexts = DcsrTranslations.GetTranslatedQuestions(languageCode, questions.Select(q => q.QuestionId).Distinct().ToList());
            var answerTexts = DcsrTranslations.GetTranslatedAnswers(languageCode,
                questions.SelectMany(q => q.Answers).Select(a => a.AnswerId).Distinct().ToList());
            foreach (var question in questions)
            {
                question.LocalizedQuestionText = questionTexts.FirstOrDefault(t => t.Item1 == question.QuestionId)?.Item2 ?? question.QuestionText;
                foreach (var answer in question.Answers)
                {
                    answer.LocalizedAnswerText = answerTexts.FirstOrDefault(t => t.Item1 == answer.AnswerId)?.Item2 ?? answer.AnswerText;
                }
            }

            return result;
        }

        private static Group ToModel(GroupElement group)
        {
            return new Group
            {
                Name = group.Name,
                QuestionSetId = group.QuestionSetId,
                ShowBubbleAlert = group.ViewType == GroupViewTypeElement.AccordionWithBubble,
                Questions = new ObservableCollection<Question>(group.Questions.Select(q => new Question
                {
                    QuestionId = q.Id,
                    QuestionText = q.Text,
                    Subject = q.Subject,
                    AnswerViewType = q.AnswerViewType.ToString(),
                    UnitsOfMeasure = q.UnitsOfMeasureSpecified ? UnitsOf(q.UnitsOfMeasure) : new List<string>(),
                    IsFreeTextOportunity = q.IsFreeTextOportunity,
                    ParentQuestionId = q.ParentQuestionId,
                    ParentAnswerIdEnablingQuestion = q.ParentAnswerIdEnablingQuestion,
                    MaxLength = q.MaxLengthSpecified ? q.MaxLength : (short?)null,
                    Answers = q.Answers.Select(a => new Answer
                    {
                        AnswerId = a.Id,
                        AnswerText = a.Text,
                        IsDefault = a.IsDefault,
                        AnswerMeaning = a.ValueMeaning switch
                        {
                            AnswerValueMeaningElement.Good => AnswerMeaning.Good,
                            AnswerValueMeaningElement.Warning => AnswerMeaning.Warning,
                            AnswerValueMeaningElement.Bad => AnswerMeaning.Bad,
                            _ => AnswerMeaning.Na
                        },
                        BusinessOpportunity = a.BusinessOpportunitySpecified
                            ? (BusinessOpportunity)(a.BusinessOpportunity + 1)
                            : BusinessOpportunity.None
                    }).ToList()
                }))
            };
        }

        /// <summary>The units a technician picks from for a measured answer.</summary>
        private static List<string> UnitsOf(QuestionElementUnitsOfMeasure kind)
        {
            return kind == QuestionElementUnitsOfMeasure.Temperature
                ? new List<string> { "°C", "°F" }
                : new List<string>();
        }
    }

    public class DeviceTypeElement
    {
        [XmlAttribute]
        public DeviceTypeElementDeviceTypeValue DeviceTypeValue { get; set; }

        [XmlElement("QuestionType")]
        public List<QuestionTypeElement> QuestionTypes { get; set; } = new List<QuestionTypeElement>();
    }

    public class QuestionTypeElement
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Area")]
        public List<AreaElement> Areas { get; set; } = new List<AreaElement>();
    }

    public class AreaElement
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Group")]
        public List<GroupElement> Groups { get; set; } = new List<GroupElement>();
    }

    public class GroupElement
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string QuestionSetId { get; set; }

        [XmlAttribute]
        public GroupViewTypeElement ViewType { get; set; }

        [XmlElement("Question")]
        public List<QuestionElement> Questions { get; set; } = new List<QuestionElement>();
    }

    public class QuestionElement
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Text { get; set; }

        [XmlAttribute]
        public string Subject { get; set; }

        [XmlAttribute]
        public AnswerViewTypeElement AnswerViewType { get; set; }

        [XmlAttribute]
        public QuestionElementUnitsOfMeasure UnitsOfMeasure { get; set; }

        [XmlIgnore]
        public bool UnitsOfMeasureSpecified { get; set; }

        [XmlAttribute]
        public bool IsFreeTextOportunity { get; set; }

        [XmlAttribute]
        public string ParentQuestionId { get; set; }

        [XmlAttribute]
        public string ParentAnswerIdEnablingQuestion { get; set; }

        [XmlAttribute]
        public short MaxLength { get; set; }

        [XmlIgnore]
        public bool MaxLengthSpecified { get; set; }

        [XmlElement("Answer")]
        public List<AnswerElement> Answers { get; set; } = new List<AnswerElement>();
    }

    public class AnswerElement
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Text { get; set; }

        [XmlAttribute]
        public AnswerValueMeaningElement ValueMeaning { get; set; }

        [XmlAttribute]
        public BusinessOpportunityElement BusinessOpportunity { get; set; }

        [XmlIgnore]
        public bool BusinessOpportunitySpecified { get; set; }

        [XmlAttribute]
        public bool IsDefault { get; set; }
    }
}
