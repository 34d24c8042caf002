using System;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// Stroke-of-burette procedure of one burette: the built-in one (procedure 1) or a dosing unit.
    /// </summary>
    [Serializable]
    public class BuretteTestProcedure : TestProcedure<BuretteReadingsTestPoint>
    {
        public BuretteTestProcedure()
        {
        }

        public BuretteTestProcedure(int testProcedureOrder, BaseBoardDetails buretteBoardDetails) : base(testProcedureOrder)
        {
            BuretteBoardDetails = buretteBoardDetails;
        }

        public BaseBoardDetails BuretteBoardDetails { get; set; }
    }
}
