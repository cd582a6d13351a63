using System.Windows.Controls;

namespace CameraUI
{
    /// <summary>
    /// Items control whose items are of type T.
    /// </summary>
    public class DragAndDropItemsControl<T> : ItemsControl
    {
    }
}
