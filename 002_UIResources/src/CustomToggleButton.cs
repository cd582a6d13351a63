using System.Windows.Controls.Primitives;

namespace UIResources
{
    /// <summary>
    /// A ToggleButton with the standard look; the menu buttons find it among their siblings by
    /// this type.
    /// </summary>
    public class CustomToggleButton : ToggleButton
    {
    }
}
