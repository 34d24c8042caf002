/*
 * Pairs a device type with the question types asked for it.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.DCSR.Models
{
    public class DeviceQuestions
    {
        public DeviceType DeviceType { get; set; }
        public List<QuestionType> QuestionTypes { get; set; }
    }
}
