/*
 * Records one named test with its order and its selected Options flags. Clear drops only the
 * option set, so the entry keeps its name and its place in the order.
 */
using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    public class PerformedTestOption
    {
        #region Constructor

        /// <summary>
        /// The parameterless constructor cannot be called from outside and leaves the name null and
        /// the order at 0.
        /// </summary>
        private PerformedTestOption()
        {
        }

        public PerformedTestOption(string testName, int testOrder, Options testOptions)
        {
            TestName = testName;
            TestOrder = testOrder;
            TestOptions = testOptions;
        }

        #endregion

        #region Properties 

        public string TestName { get; set; }

        public int TestOrder { get; set; }

        public Options TestOptions { get; set; }

        #endregion

        #region Methods

        public void Clear()
        {
            TestOptions = Options.None;
        }

        #endregion
    }
}
