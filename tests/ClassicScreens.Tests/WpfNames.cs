using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Loader;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The classic screens' base names WPF types only in signatures (a visibility, a keyboard focus event, an input
    /// element), which the screens' own code never calls; the WPF runtime does not load here, so those names are given
    /// by an empty assembly of the same name. Shared by ClassicScreens.Tests and Classic.Tests (linked there).
    /// </summary>
    internal static class WpfNames
    {
        public static readonly Lazy<bool> Given = new Lazy<bool>(() =>
        {
            if (AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationCore"))
                return true;
            var assembly = new PersistedAssemblyBuilder(new AssemblyName("PresentationCore"), typeof(object).Assembly);
            var module = assembly.DefineDynamicModule("PresentationCore");
            var visibility = module.DefineEnum("System.Windows.Visibility", TypeAttributes.Public, typeof(int));
            visibility.DefineLiteral("Visible", 0);
            visibility.CreateType();
            module.DefineType("System.Windows.IInputElement", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract).CreateType();
            var args = module.DefineType("System.Windows.Input.KeyboardFocusChangedEventArgs", TypeAttributes.Public, typeof(EventArgs)).CreateType();
            var handler = module.DefineType("System.Windows.Input.KeyboardFocusChangedEventHandler", TypeAttributes.Public | TypeAttributes.Sealed, typeof(MulticastDelegate));
            handler.DefineConstructor(MethodAttributes.Public | MethodAttributes.RTSpecialName | MethodAttributes.SpecialName, CallingConventions.Standard, new[] { typeof(object), typeof(IntPtr) })
                .SetImplementationFlags(MethodImplAttributes.Runtime);
            handler.DefineMethod("Invoke", MethodAttributes.Public | MethodAttributes.NewSlot | MethodAttributes.Virtual, typeof(void), new[] { typeof(object), args })
                .SetImplementationFlags(MethodImplAttributes.Runtime);
            handler.CreateType();
            var image = new MemoryStream();
            assembly.Save(image);
            image.Position = 0;
            var loaded = AssemblyLoadContext.Default.LoadFromStream(image);
            AssemblyLoadContext.Default.Resolving += (context, name) => name.Name == "PresentationCore" ? loaded : null;
            return true;
        });

        /// <summary> The technician's language, English, whose translation files are not installed here. </summary>
        internal sealed class English : ILanguageInstance, ITranslationManager
        {
            public void Initialize(string certificateCode) { }
            public string TranslationPath => null;
            public TranslationLanguage CurrentLanguage { get; set; } = new TranslationLanguage("ENU");
            public IList<TranslationLanguage> AvailableLanguages => new[] { CurrentLanguage };
            public IDictionary<string, Dictionary<string, List<Tuple<string, string>>>> Translations => null;
            public TranslationDictionary GetTranslations(string languageCode, string screenName) => new TranslationDictionary();
        }
    }
}
