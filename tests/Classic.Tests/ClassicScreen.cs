using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using FluentValidation;
using NorreRo.Core.ViewModels;

namespace Classic.Tests
{
    /// <summary>
    /// A classic screen's view model as its screen factory hands it to the screen: its constructors
    /// need WPF, which does not load here, so it is built without them, its lists empty and its
    /// certificate set; its rules and computed values then run as on the screen.
    /// </summary>
    internal static class ClassicScreen
    {
        public static T Of<T>(object certificate) where T : class
        {
            var vm = RuntimeHelpers.GetUninitializedObject(typeof(T));
            for (var type = typeof(T); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(IsList))
                    field.SetValue(vm, Activator.CreateInstance(field.FieldType));
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(MiraCalBaseViewModel<>))
                    type.GetProperty("CurrentCertificate").SetValue(vm, certificate);
            }
            return (T)vm;
        }

        /// <summary> A value the view model's constructor takes from what its screen factory hands it. </summary>
        public static T With<T>(this T vm, string member, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = vm.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(member, flags) ?? type.GetField($"<{member}>k__BackingField", flags);
                if (field == null) continue;
                field.SetValue(vm, value);
                return vm;
            }
            throw new MissingMemberException(vm.GetType().Name, member);
        }

        /// <summary> A list the view model's constructor would have made (a field of a WPF type is none). </summary>
        private static bool IsList(FieldInfo field)
        {
            try
            {
                return field.FieldType.IsGenericType &&
                       new[] { typeof(List<>), typeof(ObservableCollection<>), typeof(Dictionary<,>) }.Contains(field.FieldType.GetGenericTypeDefinition());
            }
            catch (System.IO.FileNotFoundException) { return false; }
        }

        /// <summary> The messages of a screen's rules over its entries (each rule run as the validator runs it). </summary>
        public static string[] Failures<T>(AbstractValidator<T> validator, T vm) =>
            validator.SelectMany(rule => rule.Validate(new ValidationContext<T>(vm))).Select(f => f.ErrorMessage).ToArray();
    }
}
