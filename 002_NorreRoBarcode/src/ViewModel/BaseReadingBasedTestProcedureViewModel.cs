/*
 * Generic base for test procedure view models that wrap a TestProcedure<T>. The value type T is
 * limited to structs that are comparable, convertible and formattable.
 */
using System;
using NorreRo.Core.ViewModels;
using NorreRo.Barcode.Model.Test;
using NorreRo.Barcode.Model;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.ViewModel
{
    public abstract class BaseReadingBasedTestProcedureViewModel<T> : BaseTestProcedureViewModel where T : struct, IComparable, IConvertible, IFormattable
    {
        protected BaseReadingBasedTestProcedureViewModel(BaseTestRunViewModel<BarcodeCertificate> baseViewModel,
                                                         string screenName, TestProcedure<T> testProcedure,
                                                         bool validateTestValue)
            : base(baseViewModel, testProcedure.ProcedureOrderNumber, screenName, validateTestValue)
        {
            TestProcedure = testProcedure;
        }

#region Public Properties

        public TestProcedure<T> TestProcedure { get; private set; }

#endregion
    }
}
