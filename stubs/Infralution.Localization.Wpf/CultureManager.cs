// Stand-in for Infralution.Localization.Wpf (CultureManager): setting UICulture sets the UI thread's
// culture, refreshes the {Resx} texts and raises UICultureChanged.
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "Infralution.Localization.Wpf")]

namespace Infralution.Localization.Wpf
{
    public static class CultureManager
    {
        private static CultureInfo s_uiCulture;

        public static event EventHandler UICultureChanged;

        public static CultureInfo UICulture
        {
            get { return s_uiCulture ?? Thread.CurrentThread.CurrentUICulture; }
            set
            {
                s_uiCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                ResxExtension.UpdateAllTargets();
                UICultureChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
