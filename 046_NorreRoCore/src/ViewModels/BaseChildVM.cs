/*
 * Base for view models nested under a parent view model of the same certificate type. A child
 * forwards StoredOption, Translations, error updates and message updates to its parent. It copies
 * the parent's Header and Footer once, at construction, and re-raises the parent's Saved event as
 * its own. When created with a parent, it walks the GetParent links up to the topmost view model
 * and registers that one as its validity listener.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using FluentValidation;
using ISFS.WPF.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Processes;

namespace NorreRo.Core.ViewModels
{
    public abstract class BaseChildVM<TCertificate,TParent> : BaseVM<TCertificate>
        where TParent : BaseVM<TCertificate> 
        where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
        /// <summary>
        /// Excluded from serialization; the ParentVM setter keeps the Saved subscription in step
        /// with this field.
        /// </summary>
        [IgnoreDataMember]
        private TParent _parentVm;

        protected BaseChildVM()
        {
        }

        protected BaseChildVM(TCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, String screenName, IDateTimeFormatProvider dateTimeFormatProvider, TParent parentVm)
            :
                base(
                    certificate, proxy, navigation, language,
                    screenName, dateTimeFormatProvider)
        {
            ParentVM = parentVm;
            if (parentVm != null)
            {
                // Validity changes are reported to the root of the parent chain, not only to the
                // direct parent.
                AddIsValidListener(GetRootParent());
            }
            // parentVm must be a MiraCalBaseViewModel<TCertificate> or null, because the cast
            // throws for any other type. A null parent leaves Header and Footer null. Both are
            // copied once and do not follow later changes on the parent.
            Header = ((MiraCalBaseViewModel<TCertificate>)(object)parentVm)?.Header;
            Footer = ((MiraCalBaseViewModel<TCertificate>)(object)parentVm)?.Footer;
        }

        /// <summary>
        /// With a parent, reads and writes go to the parent, so one value is shared up the chain;
        /// only a parentless child keeps its own.
        /// </summary>
        public override Options? StoredOption
        {
            get
            {
                if (ParentVM != null)
                {
                    return ((MiraCalBaseViewModel) ParentVM)?.StoredOption;
                }
                return base.StoredOption;
            }
            set
            {
                if (ParentVM == null)
                {
                    base.StoredOption = value;
                }
                else
                {
                    ParentVM.StoredOption = value;
                }
            }
        }

        [IgnoreDataMember]
        public virtual TParent ParentVM
        {
            get
            {
                return _parentVm;
            }
            set
            {
                // Changing parents moves the Saved subscription: the old parent's handler is
                // removed before the new one is added, so the child never listens to two parents.
                // Setting the same parent again does nothing and raises no notification. The weak
                // event manager keeps the subscription from holding the child alive.
                if (_parentVm != value)
                {
                    if (_parentVm != null)
                    {
                        WeakEventManager<BaseVM<TCertificate>, SavedEventArgs<TCertificate>>.RemoveHandler(_parentVm, "Saved", ParentSaved);
                    }

                    _parentVm = value;

                    if (_parentVm != null)
                    {
                        WeakEventManager<BaseVM<TCertificate>, SavedEventArgs<TCertificate>>.AddHandler(_parentVm, "Saved", ParentSaved);
                    }

                    RaisePropertyChanged(() => ParentVM);
                }
            }
        }

        /// <summary>
        /// ParentVM must not be null. The method follows GetParent until that returns null; for a
        /// child of a child of a root, this takes two steps and returns the root.
        /// </summary>
        public BaseVM<TCertificate> GetRootParent()
        {
            var parent = ParentVM as BaseVM<TCertificate>;

            while (parent.GetParent() != null)
            {
                parent = parent.GetParent();
            }

            return parent;
        }

        public override BaseVM<TCertificate> GetParent()
        {
            return ParentVM;
        }

        public override TranslationDictionary Translations
        {
            get
            {
                // Uses the parent's translations when there is a parent, otherwise the base ones.
                return ((MiraCalBaseViewModel) ParentVM)?.Translations
                    ?? base.Translations;
            }
        }

        /// <summary>
        /// A save on the parent is reported to this child's listeners as if the child itself had
        /// been saved.
        /// </summary>
        protected virtual void ParentSaved(object sender, SavedEventArgs<TCertificate> args)
        {
            RaiseSaved();
        }

        /// <summary>
        /// Errors are recomputed at the parent level; with no parent the call does nothing.
        /// </summary>
        public override void UpdateParentErrors()
        {
            ((BaseValidatingViewModel)ParentVM)?.UpdateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            ((BaseValidatingViewModel) ParentVM)?.UpdateParentMessages();
        }
    }
}
