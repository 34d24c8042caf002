using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels
{
    /// <summary>
    /// A board's test over one procedure of the model (its test points, stored per pass).
    /// </summary>
    public abstract class BaseTestProcedureViewModel<TProcedure, TPoint> : TitratorBaseTestViewModel
        where TPoint : BaseTestPoint
    {
        protected BaseTestProcedureViewModel(BaseTestRunViewModel<ITitratorCertificate> baseViewModel, int position, string testName, bool isAsLeftTest, TProcedure testProcedure)
            : base(baseViewModel, position, testName, isAsLeftTest)
        {
            TestProcedureModel = testProcedure;
        }

        public TProcedure TestProcedureModel { get; }
    }
}
