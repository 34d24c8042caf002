/*
 * Holds the state shared by selectable equipment items: the equipment type, its translated label,
 * an enabled flag and a selected flag, with each change raising PropertyChanged. Error and message
 * refresh requests are passed on to the parent view model when one is given, and do nothing
 * otherwise. Items have no child messages of their own.
 */
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace NorreRo.Titrator.ViewModels.EquipmentSelection
{
    [Serializable]
    [DebuggerDisplay("EquipmentType = {EquipmentType}; Selected = {Selected}; IsEnabled = {IsEnabled}")]
    public abstract class BaseEquipmentViewModel : BaseValidatingViewModel
    {
        /// <summary>
        /// Stored as a factory rather than a dictionary, so every read of Translations or
        /// TranslatedEquipmentType uses whatever dictionary the factory returns at that moment.
        /// </summary>
        private readonly Func<TranslationDictionary> _translations;
        private readonly Action _updateParentErrors;
        private readonly Action _updateParentMessages;

        private bool _isEnabled;
        private bool _selected;

        protected BaseEquipmentViewModel(BaseValidatingViewModel parentViewModel, Func<TranslationDictionary> translations, EquipmentType equipmentType)
        {
            IsEnabled = true;
            _translations = translations;
            // Capturing the parent's methods as delegates, or empty lambdas when there is no
            // parent, lets UpdateParentErrors and UpdateParentMessages run without null checks.
            if (parentViewModel != null)
            {
                _updateParentErrors = parentViewModel.UpdateParentErrors;
                _updateParentMessages = parentViewModel.UpdateParentMessages;
            }
            else
            {
                _updateParentErrors = () => { };
                _updateParentMessages = () => { };
            }

            EquipmentType = equipmentType;

            if (parentViewModel != null)
            {
                this.AddIsValidListener(parentViewModel);
            }
        }

        public TranslationDictionary Translations
        {
            get { return _translations(); }
        }

        public string TranslatedEquipmentType
        {
            // The lookup key is the enum member's name as returned by ToString.
            get { return _translations()[EquipmentType.ToString()]; }
        }

        public EquipmentType EquipmentType { get; private set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        public virtual bool Selected
        {
            get { return _selected; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged; the
            // override in AvailableEquipmentViewModel compares the values first.
            set
            {
                _selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }

        public override void UpdateParentErrors()
        {
            _updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            _updateParentMessages();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            // The translated label is computed in its getter and is not otherwise tied to any
            // notification, so it is announced here to make bound labels refresh when the
            // dictionary changes.
            RaisePropertyChanged(() => TranslatedEquipmentType);
        }
    }
}
