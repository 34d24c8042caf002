/*
 * Base for reading view models that sit under one test view model and take their editing state,
 * current certificate, translations and error and message updates from it. The constructor only
 * stores the test. AttachToParent must be called afterwards to register the test as a listener for
 * this reading's validity changes.
 */
using FluentValidation;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Core.ViewModels
{
    public abstract class BaseReadingViewModel<T, TC> : BaseValidatingViewModel
        where T: BaseTestViewModel<TC>
        where TC: ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
        protected BaseReadingViewModel(T testViewModel)
        {
            TestViewModel = testViewModel;;
        }

        /// <summary>
        /// This is kept out of the constructor, so the test does not follow this reading's validity
        /// until it is called.
        /// </summary>
        public void AttachToParent()
        {
            AddIsValidListener(TestViewModel);
        }

        #region Properties

        public T TestViewModel
        {
            get; protected set;
        }

        public virtual bool IsEditingEnabled
        {
            get { return TestViewModel.IsEditingEnabled; }
            // The setter discards its value, so the flag always follows the test view model.
            set { }
        }

        public TC CurrentCertificate
        {
            get { return TestViewModel.CurrentCertificate; }
        }

        public TranslationDictionary Translations
        {
            get { return TestViewModel.Translations; }
            set { TestViewModel.Translations = value; }
        }

        #endregion

        #region Overrides

        public override void UpdateParentErrors()
        {
            TestViewModel.UpdateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            TestViewModel.UpdateParentMessages();
        }

        /// <summary>
        /// Readings report no child messages of their own.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        #endregion
    }
}
