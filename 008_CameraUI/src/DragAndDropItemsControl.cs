using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CameraUI
{
    /// <summary>
    /// Items control whose items of type T can be reordered by dragging one onto another. The
    /// dragged item takes the place of the item it is dropped on.
    /// </summary>
    public class DragAndDropItemsControl<T> : ItemsControl where T : class
    {
        private Point _dragStart;
        private T _dragItem;

        public DragAndDropItemsControl()
        {
            AllowDrop = true;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            _dragStart = e.GetPosition(this);
            _dragItem = ItemAt(e.OriginalSource);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (_dragItem == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            Vector moved = e.GetPosition(this) - _dragStart;
            if (Math.Abs(moved.X) >= SystemParameters.MinimumHorizontalDragDistance
                || Math.Abs(moved.Y) >= SystemParameters.MinimumVerticalDragDistance)
            {
                T item = _dragItem;
                _dragItem = null;
                DragDrop.DoDragDrop(this, new DataObject(typeof(T), item), DragDropEffects.Move);
            }
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            var source = e.Data.GetData(typeof(T)) as T;
            var target = ItemAt(e.OriginalSource);
            if (source == null || target == null || source == target)
            {
                return;
            }

            var items = ItemsSource as IList ?? Items;
            int from = items.IndexOf(source);
            int to = items.IndexOf(target);
            if (from < 0 || to < 0)
            {
                return;
            }

            if (items is ObservableCollection<T> collection)
            {
                collection.Move(from, to);
            }
            else
            {
                items.RemoveAt(from);
                items.Insert(to, source);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The item whose container holds the given element, or null.
        /// </summary>
        private T ItemAt(object element)
        {
            var container = element is DependencyObject d ? ContainerFromElement(d) : null;
            return container == null ? null : ItemContainerGenerator.ItemFromContainer(container) as T;
        }
    }
}
