/*
 * Holds the answers of the results screen as nullable values and strings, so any field left
 * unanswered stays null instead of taking a default enum value or date.
 */
using System;

namespace NorreRo.CLV.Models
{
    public class ResultsScreen
    {
        public AsFoundResults? AsFoundOption { get; set; }
        public InspectionResults? InspectionResult { get; set; }
        public TradeSector? TradeSector { get; set; }
        public TradeSector? TradeSubSector { get; set; }
        public DateTime? NextInspectionDate { get; set; }
        public int? WF0002 { get; set; }
        public int? WF0003Paper { get; set; }
        public int? WF0003Plastic { get; set; }
        public int? WF0004 { get; set; }
        public string CommentsSection { get; set; }
        public string ORATechId { get; set; }
        public string InternalNotes { get; set; }
    }
}
