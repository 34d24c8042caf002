/*
 * A named question type grouping areas of questions.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.DCSR.Models
{
    public class QuestionType
    {
        public string Name { get; set; }
        public List<Area> Areas { get; set; }
    }
}
