/*
 * Provides an item list whose entries are wrapped in ToolboxItem containers sized by ItemSize.
 * Once the mouse moves far enough with the left button held, a container starts a drag-and-drop
 * carrying a DragObject. The DragObject passes the dragged content, the container's current size
 * and the owning list to whatever drop target accepts it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// 设计界面左侧的工具栏：其中的组件可拖到 DesignerCanvas 上
    /// </summary>
    public class Toolbox : ItemsControl
    {
        /// <summary>
        /// Defaults to 150 by 80.
        /// </summary>
        public static readonly DependencyProperty ItemSizeProperty =
            DependencyProperty.Register("ItemSize", typeof(Size), typeof(Toolbox), new FrameworkPropertyMetadata(new Size(150, 80)));

        public Toolbox()
        {
            // Pulls in the designer styles; Merge adds them only once per element.
            DesignerResources.Merge(this);
        }

        /// <summary>
        /// 工具项的大小
        /// </summary>
        public Size ItemSize
        {
            get { return (Size)GetValue(ItemSizeProperty); }
            set { SetValue(ItemSizeProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ToolboxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that already are a ToolboxItem serve as their own containers; anything else is
            // wrapped in a new one.
            return item is ToolboxItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ToolboxItem ti = element as ToolboxItem;
            // The size is applied only when a container is prepared, so changing ItemSize later
            // does not resize containers already generated.
            if (ti != null)
            {
                ti.Width = ItemSize.Width;
                ti.Height = ItemSize.Height;
            }
        }
    }

    /// <summary>
    /// 工具栏的一项，鼠标拖动时开始拖放
    /// </summary>
    public class ToolboxItem : ContentControl
    {
        /// <summary>
        /// Null means no press is being tracked; set on a left press, and cleared when the button
        /// is up or a drag starts.
        /// </summary>
        private Point? dragStartPoint;

        public ToolboxItem()
        {
            Margin = new Thickness(2);
            Padding = new Thickness(2);
            Cursor = Cursors.Hand;
            Background = Brushes.Transparent;
            ToolTip = null;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            dragStartPoint = e.GetPosition(this);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                dragStartPoint = null;
                return;
            }
            if (dragStartPoint.HasValue)
            {
                Vector v = e.GetPosition(this) - dragStartPoint.Value;
                // The threshold is three times the system drag distance on either axis; with a
                // 4-pixel system minimum, the pointer must move more than 12 pixels.
                if (Math.Abs(v.X) > SystemParameters.MinimumHorizontalDragDistance * 3 || Math.Abs(v.Y) > SystemParameters.MinimumVerticalDragDistance * 3)
                {
                    FrameworkElement source = Content as FrameworkElement;
                    // Cleared before DoDragDrop, which blocks until the drop ends, so the same
                    // press cannot start a second drag.
                    dragStartPoint = null;
                    // Content that is not a FrameworkElement starts no drag, but the move is still
                    // marked handled.
                    if (source != null)
                    {
                        DragObject dataObject = new DragObject();
                        dataObject.Item = source;
                        dataObject.DesiredSize = new Size(ActualWidth, ActualHeight);
                        // The list that generated this container, or null if no list generated it.
                        dataObject.Source = ItemsControl.ItemsControlFromItemContainer(this);
                        // Only Copy is offered, so the toolbox item stays in place.
                        DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Copy);
                    }
                    e.Handled = true;
                }
            }
        }
    }

    /// <summary>
    /// 拖放时传递的数据
    /// </summary>
    public class DragObject
    {
        /// <summary>
        /// 被拖动的工具栏组件
        /// </summary>
        public FrameworkElement Item { get; set; }

        /// <summary>
        /// 放下时 DesignerItem 的大小
        /// </summary>
        public Size? DesiredSize { get; set; }

        /// <summary>
        /// 组件所在的工具栏
        /// </summary>
        public ItemsControl Source { get; set; }
    }
}
