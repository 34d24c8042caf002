/*
 * The certificate keeps these in its ServiceRecommendations array, which starts empty.
 */
using System;
using System.Diagnostics;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.GALRITIA.Models
{
    /// <summary>
    /// One service recommendation tick box, keyed by GALRITIAEntryKeys.ServiceRecommendationKeys.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ServiceRecommendationEntry
    {
        public ServiceRecommendationEntry()
        {
        }

        [DebuggerHidden]
        private string DebuggerDisplay
        {
            get
            {
                return this.GetDebuggerDisplay();
            }
        }
        public string RecommendationKey { get; set; }

        /// <summary>
        /// False for a new entry, because that is the default for bool.
        /// </summary>
        public bool IsSet { get; set; }
    }
}
