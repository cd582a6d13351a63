using System.Windows;

// Generic.xaml in this assembly holds the default styles of its controls; there are no
// theme-specific dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
