// Stand-in for Infralution.Localization.Wpf (ResxExtension, the {Resx Key} markup extension): looks the
// key up in the resources named by the DefaultResxName attached to the XAML root, and sets the text
// again when CultureManager.UICulture changes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Markup;
using System.Xaml;

namespace Infralution.Localization.Wpf
{
    [MarkupExtensionReturnType(typeof(object))]
    public class ResxExtension : MarkupExtension
    {
        public static readonly DependencyProperty DefaultResxNameProperty = DependencyProperty.RegisterAttached(
            "DefaultResxName", typeof(string), typeof(ResxExtension),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        private static readonly List<ResxExtension> s_extensions = new List<ResxExtension>();
        private static readonly Dictionary<string, ResourceManager> s_resourceManagers = new Dictionary<string, ResourceManager>();

        private readonly List<KeyValuePair<WeakReference, DependencyProperty>> m_targets = new List<KeyValuePair<WeakReference, DependencyProperty>>();
        private string m_resxName;
        private Assembly m_assembly;

        public ResxExtension(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Only Key can be given. The library's extension also takes ResxName and DefaultValue,
        /// which this one lacks, so here the resources can come only from the DefaultResxName
        /// attached property.
        /// </summary>
        public string Key { get; set; }

        public static string GetDefaultResxName(DependencyObject target)
        {
            return (string)target.GetValue(DefaultResxNameProperty);
        }

        public static void SetDefaultResxName(DependencyObject target, string value)
        {
            target.SetValue(DefaultResxNameProperty, value);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            var root = (serviceProvider.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider)?.RootObject;
            m_resxName = null;
            if (root is DependencyObject rootObject)
            {
                m_resxName = GetDefaultResxName(rootObject);
            }
            if (m_resxName == null && target?.TargetObject is DependencyObject targetObject)
            {
                m_resxName = GetDefaultResxName(targetObject);
            }
            m_assembly = root != null ? root.GetType().Assembly : Assembly.GetEntryAssembly();

            if (target?.TargetObject is DependencyObject element && target.TargetProperty is DependencyProperty property)
            {
                lock (s_extensions)
                {
                    m_targets.Add(new KeyValuePair<WeakReference, DependencyProperty>(new WeakReference(element), property));
                    if (!s_extensions.Contains(this))
                    {
                        s_extensions.Add(this);
                    }
                }
            }
            return GetValue();
        }

        private string GetValue()
        {
            if (m_resxName == null || m_assembly == null)
            {
                return Key;
            }
            ResourceManager resourceManager;
            lock (s_resourceManagers)
            {
                string id = m_assembly.FullName + "|" + m_resxName;
                if (!s_resourceManagers.TryGetValue(id, out resourceManager))
                {
                    resourceManager = new ResourceManager(m_resxName, m_assembly);
                    s_resourceManagers[id] = resourceManager;
                }
            }
            try
            {
                return resourceManager.GetString(Key, CultureManager.UICulture) ?? Key;
            }
            catch (MissingManifestResourceException)
            {
                return Key;
            }
        }

        /// <summary>
        /// Sets every live target again with the text for the current UI culture.
        /// </summary>
        internal static void UpdateAllTargets()
        {
            List<ResxExtension> extensions;
            lock (s_extensions)
            {
                extensions = new List<ResxExtension>(s_extensions);
            }
            foreach (ResxExtension extension in extensions)
            {
                string value = extension.GetValue();
                foreach (KeyValuePair<WeakReference, DependencyProperty> target in extension.m_targets.ToArray())
                {
                    var element = target.Key.Target as DependencyObject;
                    if (element == null)
                    {
                        lock (s_extensions)
                        {
                            extension.m_targets.Remove(target);
                        }
                        continue;
                    }
                    if (element.CheckAccess())
                    {
                        element.SetValue(target.Value, value);
                    }
                    else
                    {
                        element.Dispatcher.BeginInvoke(new Action(() => element.SetValue(target.Value, value)));
                    }
                }
            }
        }
    }
}
