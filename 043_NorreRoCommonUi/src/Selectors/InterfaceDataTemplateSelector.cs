/*
 * Picks a DataTemplate for an item by searching resources keyed first by the item's runtime type,
 * then by each interface it implements, then by its base classes. The search starts from the
 * container's resources when the container is a FrameworkElement, and from application resources
 * otherwise. A null item yields null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.CommonUi.Selectors
{
    public class InterfaceDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var resourceResolver = getResourceFinder(container);
            return tryGetDataTemplateRecursively(item?.GetType(), resourceResolver);
        }

        private static ResourceFinder getResourceFinder(DependencyObject container)
        {
            if (!(container is FrameworkElement frameworkElement))
                return Application.Current.TryFindResource;

            return frameworkElement.TryFindResource;
        }

        /// <summary>
        /// Example: for class B : A, where A implements IFoo, the keys tried are B, then IFoo
        /// (GetInterfaces includes inherited interfaces), then A. An IFoo template therefore wins
        /// over one for A. Interfaces have no BaseType, so recursion through them ends at null.
        /// </summary>
        private static DataTemplate tryGetDataTemplateRecursively(Type type, ResourceFinder resourceFinder)
        {
            if (type == null)
                return null;

            DataTemplate template = tryGetDataTemplateFromType(type, resourceFinder);
            if (template != null)
                return template;

            template = tryGetDataTemplateFromInterfacesRecursively(type, resourceFinder);
            if (template != null)
                return template;

            return tryGetDataTemplateFromSuperTypeRecursively(type, resourceFinder);
        }

        private static DataTemplate tryGetDataTemplateFromType(Type type, ResourceFinder tryFindResource)
        {
            DataTemplateKey dataTemplateKey = new DataTemplateKey(type);

            if (!(tryFindResource(dataTemplateKey) is DataTemplate dataTemplate))
                return null;

            // A sealed template cannot be modified, so DataType is set only on templates that are
            // not sealed yet.
            if (!dataTemplate.IsSealed)
                dataTemplate.DataType = type;

            return dataTemplate;
        }

        private static DataTemplate tryGetDataTemplateFromInterfacesRecursively(Type type, ResourceFinder resourceFinder)
        {
            // Interfaces are tried in the order GetInterfaces returns them, and that order is not
            // defined.
            foreach (Type iface in type.GetInterfaces())
            {
                DataTemplate dataTemplate = tryGetDataTemplateRecursively(iface, resourceFinder);
                if (dataTemplate != null)
                    return dataTemplate;
            }

            return null;
        }

        private static DataTemplate tryGetDataTemplateFromSuperTypeRecursively(Type type, ResourceFinder resourceFinder)
        {
            return tryGetDataTemplateRecursively(type.BaseType, resourceFinder);
        }

        private delegate object ResourceFinder(object key);
    }
}
