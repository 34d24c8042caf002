using System;
using System.ComponentModel;
using System.Resources;

namespace PRIRONOR.Certificates.Common.Attributes
{
    /// <summary>
    /// A description read from a resource class (a .resx designer type) by key, so that enum
    /// members show text in the current UI language; a missing key shows the key itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private readonly ResourceManager _resourceManager;
        private readonly string _resourceKey;

        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType)
        {
            _resourceManager = new ResourceManager(resourceType);
            _resourceKey = resourceKey;
        }

        public override string Description
        {
            get
            {
                string description;
                try
                {
                    description = _resourceManager.GetString(_resourceKey);
                }
                catch (MissingManifestResourceException)
                {
                    description = null;
                }
                return string.IsNullOrEmpty(description) ? _resourceKey : description;
            }
        }
    }
}
