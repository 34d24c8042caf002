/*
 * A failure recorded against a screen, identified by its screen and ID.
 */
using System;

namespace PRIRONOR.Certificates.FLV.Models
{
    [Serializable]
    public class Failure
    {
        public FLVScreen? Screen { get; set; }
        public int? ID { get; set; }
        public int? OrderID { get; set; }
        public string ScreenName { get; set; }
        public string AdditionalInfo { get; set; }
        /// <summary>
        /// Failures are equal when Screen and ID match, with two nulls counting as a match;
        /// OrderID, ScreenName and AdditionalInfo are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            Failure other = obj as Failure;
            if (other != null)
            {
                return other.Screen == this.Screen && other.ID == this.ID;
            }
            return base.Equals(obj);
        }
    }
}
