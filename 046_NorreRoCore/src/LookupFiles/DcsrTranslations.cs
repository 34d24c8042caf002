/*
 * Serves translated question and answer texts for a language by pointing the static lookup
 * settings at a per-language file before reading Instance. Each public method calls SetValues
 * first, so AdditionalLookupFolder, LookupName and SchemaName are set before Instance is read. The
 * ID-filtered overloads keep the order of the given IDs and silently drop IDs with no match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Common;

namespace NorreRo.Core.LookupFiles
{
    public class DcsrTranslations : LookupFilesDeserilizer<Localizations>
    {
        private static void SetValues(string languageCode)
        {
            AdditionalLookupFolder = "DcsrTranslations";
            // For example, language code "da" gives the lookup name "daLocalizations".
            LookupName = $"{languageCode}Localizations"; 
            SchemaName = $"NorreRo.Core.LookupFiles.xsd.DcsrTranslations.xsd";
        }
        
        public static List<Tuple<string, string>> GetTranslatedQuestions(string languageCode, List<string> questionIds)
        {
            SetValues(languageCode);

            var result = new List<Tuple<string, string>>();
            questionIds.ForEach(id =>
            {
                // FirstOrDefault takes only the first entry for an ID, so duplicate IDs in the
                // file yield one tuple, while duplicates in questionIds yield repeated tuples.
                var question = Instance.QuestionLocalizations.FirstOrDefault(q => q.QuestionID == id);
                if (question != null)
                {
                    result.Add(new Tuple<string,string>(question.QuestionID, question.QuestionText));
                }
            });

            return result;
        }

        public static List<Tuple<string, string>> GetTranslatedQuestions(string languageCode)
        {
            SetValues(languageCode);
            return Instance.QuestionLocalizations.ToList().Select(q => new Tuple<string, string>(q.QuestionID, q.QuestionText)).ToList();
        }

        public static List<Tuple<string, string>> GetTranslatedAnswers(string languageCode)
        {
            SetValues(languageCode);
            return Instance.AnswerLocalizations.ToList().Select(a => new Tuple<string, string>(a.AnswerID, a.AnswerText)).ToList();
        }

        public static List<Tuple<string, string>> GetTranslatedAnswers(string languageCode, List<string> answerIds)
        {
            SetValues(languageCode);

            var result = new List<Tuple<string, string>>();
            answerIds.ForEach(id =>
            {
                // Same lookup as for questions, matched on AnswerID instead.
                var answer = Instance.AnswerLocalizations.FirstOrDefault(q => q.AnswerID == id);
                if (answer != null)
                {
                    result.Add(new Tuple<string, string>(answer.AnswerID, answer.AnswerText));
                }
            });

            return result;
        }
    }

}
