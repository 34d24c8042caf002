/*
 * Picks a data template for an item. EquipmentDto items inside a FrameworkElement get a template
 * looked up by their runtime type in that element's resources. Any other item, or a lookup that
 * finds nothing, falls back first to the template held by DefaultTemplateProxy and then to
 * DefaultTemplate.
 */
using System;
using NorreRo.CommonUi.Helpers;
using System.Windows;
using System.Windows.Controls;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

namespace NorreRo.CommonUi.Selectors
{
    public class DataTemplateByTypeOrDefaultSelector : DataTemplateSelector
    {
        public DataContextProxy DefaultTemplateProxy { get; set; }
        public DataTemplate DefaultTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;

            // The key uses item.GetType(), so a subclass of EquipmentDto needs a template keyed by
            // its own exact type.
            if (container is FrameworkElement fe && item is EquipmentDto)
            {
                var key = new DataTemplateKey(item.GetType());
                template = FindTemplateByType(fe, key);
            }
            DataTemplate defaultTemplate = null;
            if (DefaultTemplateProxy != null)
            {
                var proxyData = DefaultTemplateProxy.Data;
                defaultTemplate = proxyData as DataTemplate;

                // A proxy value that is not a template throws even when a type template was
                // already found, because this check runs before the fallback chain.
                if (proxyData != null && defaultTemplate == null)
                {
                    throw new ArgumentException("Proxy.Data is not a DataTemplate");
                }
            }

            return template ?? defaultTemplate ?? DefaultTemplate;
        }

        /// <summary>
        /// Walks up from obj through GetParent and returns the first object of type T, or null once
        /// the chain runs out.
        /// </summary>
        private static T TryFindDataContext<T>(DependencyObject obj) where T : class
        {
            if (obj == null)
            {
                return null;
            }

            if (obj is T ret)
            {
                return ret;
            }

            return TryFindDataContext<T>(obj.GetParent());
        }

        private static DataTemplate FindTemplateByType(FrameworkElement fe, DataTemplateKey key)
        {
            // TryFindResource searches fe, its ancestors and the application resources, and
            // returns null instead of throwing when the key is absent.
            var resource = fe.TryFindResource(key) as DataTemplate;

            if (resource != null)
            {
                return resource;
            }

            return null;
        }
    }
}
