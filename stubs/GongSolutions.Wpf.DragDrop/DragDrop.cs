/*
 * Stand-in for the drag and drop library (not the real one). Dragging from an items control marked
 * IsDragSource carries the data item under the mouse, with that control as VisualSource. Over an
 * element marked IsDropTarget, DragOver and Drop fill a drop info, whose TargetItem is the data item
 * under the mouse, and call the DropHandler; the Effects it sets allow or refuse the drop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// The real library's drag and drop infos also carry the source and target collections, source
    /// items, indexes, insert position and more; these carry only the members declared here.
    /// </summary>
    public interface IDragInfo
    {
        object Data { get; }
        UIElement VisualSource { get; }
    }

    public interface IDropInfo
    {
        object Data { get; }
        object TargetItem { get; }
        DragDropEffects Effects { get; set; }
        IDragInfo DragInfo { get; }
    }

    internal class DragInfo : IDragInfo
    {
        public object Data { get; set; }
        public UIElement VisualSource { get; set; }
        public Point Start { get; set; }
    }

    internal class DropInfo : IDropInfo
    {
        public object Data { get; set; }
        public object TargetItem { get; set; }
        public DragDropEffects Effects { get; set; }
        public IDragInfo DragInfo { get; set; }
    }

    public static class DragDrop
    {
        private static DragInfo _dragInfo;

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop));

        public static bool GetIsDragSource(UIElement i_Target) => (bool)i_Target.GetValue(IsDragSourceProperty);
        public static void SetIsDragSource(UIElement i_Target, bool i_Value) => i_Target.SetValue(IsDragSourceProperty, i_Value);
        public static bool GetIsDropTarget(UIElement i_Target) => (bool)i_Target.GetValue(IsDropTargetProperty);
        public static void SetIsDropTarget(UIElement i_Target, bool i_Value) => i_Target.SetValue(IsDropTargetProperty, i_Value);
        public static IDropTarget GetDropHandler(UIElement i_Target) => (IDropTarget)i_Target.GetValue(DropHandlerProperty);
        public static void SetDropHandler(UIElement i_Target, IDropTarget i_Value) => i_Target.SetValue(DropHandlerProperty, i_Value);

        private static void OnIsDragSourceChanged(DependencyObject i_Target, DependencyPropertyChangedEventArgs i_E)
        {
            var source = (UIElement)i_Target;
            source.PreviewMouseLeftButtonDown -= OnMouseDown;
            source.PreviewMouseMove -= OnMouseMove;
            if ((bool)i_E.NewValue)
            {
                source.PreviewMouseLeftButtonDown += OnMouseDown;
                source.PreviewMouseMove += OnMouseMove;
            }
        }

        private static void OnIsDropTargetChanged(DependencyObject i_Target, DependencyPropertyChangedEventArgs i_E)
        {
            var target = (UIElement)i_Target;
            target.AllowDrop = (bool)i_E.NewValue;
            target.PreviewDragOver -= OnDragOver;
            target.PreviewDrop -= OnDrop;
            if ((bool)i_E.NewValue)
            {
                target.PreviewDragOver += OnDragOver;
                target.PreviewDrop += OnDrop;
            }
        }

        private static void OnMouseDown(object i_Sender, MouseButtonEventArgs i_E)
        {
            var source = (ItemsControl)i_Sender;
            DependencyObject container = ItemsControl.ContainerFromElement(source, (DependencyObject)i_E.OriginalSource);
            // Data holds only the item under the mouse, whereas the real library puts all the
            // selected items in Data when several items of a multi-select list are dragged.
            _dragInfo = container == null
                ? null
                : new DragInfo
                {
                    Data = source.ItemContainerGenerator.ItemFromContainer(container),
                    VisualSource = source,
                    Start = i_E.GetPosition(source)
                };
        }

        private static void OnMouseMove(object i_Sender, MouseEventArgs i_E)
        {
            DragInfo dragInfo = _dragInfo;
            if (dragInfo == null || i_E.LeftButton != MouseButtonState.Pressed || dragInfo.VisualSource != i_Sender)
            {
                return;
            }

            Vector moved = i_E.GetPosition(dragInfo.VisualSource) - dragInfo.Start;
            if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            System.Windows.DragDrop.DoDragDrop(dragInfo.VisualSource, new DataObject(typeof(DragInfo), dragInfo), DragDropEffects.Copy | DragDropEffects.Move);
            _dragInfo = null;
        }

        private static DropInfo Offer(object i_Sender, DragEventArgs i_E)
        {
            var dragInfo = i_E.Data.GetData(typeof(DragInfo)) as DragInfo;
            IDropTarget handler = GetDropHandler((UIElement)i_Sender);
            DependencyObject element = i_E.OriginalSource as DependencyObject;
            while (element != null && !(element is FrameworkElement))
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }

            var dropInfo = new DropInfo
            {
                Data = dragInfo?.Data,
                DragInfo = dragInfo,
                TargetItem = (element as FrameworkElement)?.DataContext,
                Effects = DragDropEffects.None
            };
            // With no DropHandler set, the drop is refused here because Effects stays None; the
            // real library instead falls back to its default drop handler, which moves or copies
            // the items into the target's collection.
            if (dragInfo != null && handler != null)
            {
                handler.DragOver(dropInfo);
            }

            i_E.Effects = dropInfo.Effects;
            i_E.Handled = true;
            return dropInfo;
        }

        private static void OnDragOver(object i_Sender, DragEventArgs i_E)
        {
            Offer(i_Sender, i_E);
        }

        private static void OnDrop(object i_Sender, DragEventArgs i_E)
        {
            DropInfo dropInfo = Offer(i_Sender, i_E);
            if (dropInfo.Effects != DragDropEffects.None)
            {
                GetDropHandler((UIElement)i_Sender).Drop(dropInfo);
            }
        }
    }
}
