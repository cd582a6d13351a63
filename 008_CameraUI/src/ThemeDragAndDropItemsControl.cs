/*
 * Adds no members. It only closes DragAndDropItemsControl over ThemeButton, which gives a
 * non-generic type that XAML can name directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CameraUI
{
    public class ThemeDragAndDropItemsControl : DragAndDropItemsControl<ThemeButton>
    {
    }
}
