// Stand-in for the PRIRONOR.Translations library (not served by any registry): only the members this program calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PRIRONOR.Translations
{
    /// <summary>
    /// Base of a screen's texts: each text property reads and writes its value under its own name.
    /// Init sets the built-in texts; loaded translation files replace them.
    /// </summary>
    public abstract class Translation : INotifyPropertyChanged
    {
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        protected Translation()
        {
            Init();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void Init()
        {
        }

        protected string Get([CallerMemberName] string key = null)
        {
            return GetByKey(key);
        }

        protected void Set(string value, [CallerMemberName] string key = null)
        {
            _texts[key] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(key));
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
