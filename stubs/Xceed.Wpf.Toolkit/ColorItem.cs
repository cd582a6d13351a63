// Stand-in for Extended WPF Toolkit's ColorItem (Xceed.Wpf.Toolkit): the program only names the type.
namespace Xceed.Wpf.Toolkit
{
    public class ColorItem
    {
    }
}
