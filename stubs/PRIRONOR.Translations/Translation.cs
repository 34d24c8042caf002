// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PRIRONOR.WPF.MVVM;

namespace PRIRONOR.Translations
{
    /// <summary>
    /// Base of a screen's texts: each text property reads and writes its value under its own name.
    /// Init sets the built-in texts; loaded translation files replace them. A changed text raises
    /// AfterChange, so the changeable strings made from it follow.
    /// </summary>
    public abstract class Translation : INotifyPropertyChanged, IChangeable
    {
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        protected Translation()
        {
            Init();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<AfterChangeEventArgs> AfterChange;

        public event EventHandler<ElementChangedEventArgs> ElementChanged;

        protected virtual void Init()
        {
        }

        /// <summary>Raises PropertyChanged (also the invoker that property weaving in subclasses calls).</summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected string Get([CallerMemberName] string key = null)
        {
            return GetByKey(key);
        }

        protected void Set(string value, [CallerMemberName] string key = null)
        {
            _texts[key] = value;
            OnPropertyChanged(key);
            AfterChange?.Invoke(this, AfterChangeEventArgs.EmptyAfterChange);
            ElementChanged?.Invoke(this, new ElementChangedEventArgs(this));
        }

        /// <summary>
        /// The text under the key as a changeable string that follows the translation; a key
        /// without a text shows the key itself.
        /// </summary>
        public IChangeableString GetChangeable(string key)
        {
            return ChangeableString.Create(this, t => t.GetByKey(key) ?? key);
        }

        /// <summary>The text stored under the key, or null when there is none.</summary>
        public string GetByKey(string key)
        {
            return key != null && _texts.TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>Replaces the texts whose keys the given set holds; the others keep their values.</summary>
        public void Load(IEnumerable<KeyValuePair<string, string>> texts)
        {
            foreach (var text in texts)
            {
                Set(text.Value, text.Key);
            }
        }
    }
}
