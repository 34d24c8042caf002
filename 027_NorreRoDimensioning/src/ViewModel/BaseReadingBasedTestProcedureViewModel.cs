/*
 * Generic base for procedure view models built from a TestProcedure<T>, where T is a
 * primitive-like value type. The procedure supplies the order number, tolerance and selected
 * equipment to the base constructor and is then kept for derived classes.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;
using PRIRONOR.Certificates.DIM.Models.Test;
using System;

namespace NorreRo.Dimensioning.ViewModel
{
    public abstract class BaseReadingBasedTestProcedureViewModel<T> : BaseTestProcedureViewModel
        where T : struct, IComparable, IConvertible, IFormattable
    {
        /// <summary>
        /// testProcedure is dereferenced in the base-constructor call, so a null procedure throws
        /// before this body runs.
        /// </summary>
        protected BaseReadingBasedTestProcedureViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel, string screenName, bool isAsLeft, TestProcedure<T> testProcedure, bool validateTestValue)
            : base(baseViewModel, testProcedure.ProcedureOrderNumber, screenName, isAsLeft, testProcedure.Tolerance, testProcedure.SelectedEquipment, validateTestValue)
        {
            TestProcedure = testProcedure;
        }

        public TestProcedure<T> TestProcedure { get; private set; }
    }
}
