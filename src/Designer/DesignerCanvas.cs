/*
 * Runs a WPF design surface. Components dragged from a toolbox, or created from the canvas context
 * menu, are wrapped in DesignerItem containers that can be selected, moved, deleted and slotted
 * into racks. AddNewItem, RemoveItem and loadChildrenXElement sort each added or removed content
 * by type and bubble AddDevice/AddOthers or DeleteDevice/DeleteOthers routed events up to
 * ancestors. Selection lives in one lazily created SelectionService, which DeleteSelection,
 * MoveSelection and the menus all read. A layout is saved by serializing each item's content to
 * XAML inside an XElement. It is restored by clearing the canvas, rebuilding the items, relinking
 * rack slots to their filled items by GUID, and then raising the add events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using 上位机控制程序1.Designer_Page;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// 系统设计画布：从 Toolbox 拖入的组件放在 DesignerItem 中，
    /// 增删组件时向外（Workspace_Page）发出路由事件，布局可保存为 XElement
    /// </summary>
    public class DesignerCanvas : Canvas
    {
        #region 路由事件
        /// <summary>
        /// All seven events use Bubble routing, so a handler attached with AddHandler on any
        /// ancestor of the canvas receives them. For the add and delete events, the args' Source is
        /// the affected content object, not the canvas.
        /// </summary>
        public static readonly RoutedEvent AddDeviceEvent = EventManager.RegisterRoutedEvent("AddDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerCanvas));
        public static readonly RoutedEvent DeleteDeviceEvent = EventManager.RegisterRoutedEvent("DeleteDevice", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerCanvas));
        public static readonly RoutedEvent SaveDataEvent = EventManager.RegisterRoutedEvent("SaveData", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerCanvas));
        public static readonly RoutedEvent OpenDataEvent = EventManager.RegisterRoutedEvent("OpenData", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerCanvas));
        public static readonly RoutedEvent AddRackItemEvent = EventManager.RegisterRoutedEvent("AddRackItem", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerCanvas));
        public static readonly RoutedEvent AddOthersEvent = EventManager.RegisterRoutedEvent("AddOthers", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerCanvas));
        public static readonly RoutedEvent DeleteOthersEvent = EventManager.RegisterRoutedEvent("DeleteOthers", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DesignerCanvas));

        /// <summary>
        /// 加入了设备或组（OriginalSource 为 DeviceItem / GroupItem_Page）
        /// </summary>
        public event RoutedEventHandler AddDevice
        {
            // These accessors only forward to AddHandler/RemoveHandler, so the events keep
            // routed-event semantics and can also be handled by ancestors.
            add { AddHandler(AddDeviceEvent, value); }
            remove { RemoveHandler(AddDeviceEvent, value); }
        }
        /// <summary>
        /// 删除了设备或组（OriginalSource 为 DeviceItem / GroupItem_Page）
        /// </summary>
        public event RoutedEventHandler DeleteDevice
        {
            add { AddHandler(DeleteDeviceEvent, value); }
            remove { RemoveHandler(DeleteDeviceEvent, value); }
        }
        /// <summary>
        /// 请求保存布局
        /// </summary>
        public event RoutedEventHandler SaveData
        {
            add { AddHandler(SaveDataEvent, value); }
            remove { RemoveHandler(SaveDataEvent, value); }
        }
        /// <summary>
        /// 请求打开布局
        /// </summary>
        public event RoutedEventHandler OpenData
        {
            add { AddHandler(OpenDataEvent, value); }
            remove { RemoveHandler(OpenDataEvent, value); }
        }
        /// <summary>
        /// 读取布局时的机架项（OriginalSource 为 Rack_Item）
        /// </summary>
        public event RoutedEventHandler AddRackItem
        {
            add { AddHandler(AddRackItemEvent, value); }
            remove { RemoveHandler(AddRackItemEvent, value); }
        }
        /// <summary>
        /// 加入了机架、音箱、处理器
        /// </summary>
        public event RoutedEventHandler AddOthers
        {
            add { AddHandler(AddOthersEvent, value); }
            remove { RemoveHandler(AddOthersEvent, value); }
        }
        /// <summary>
        /// 删除了机架、音箱、处理器
        /// </summary>
        public event RoutedEventHandler DeleteOthers
        {
            add { AddHandler(DeleteOthersEvent, value); }
            remove { RemoveHandler(DeleteOthersEvent, value); }
        }
        #endregion

        /// <summary>
        /// AffectsRender makes any change to this flag trigger a new OnRender pass, so the grid
        /// appears or disappears immediately. The default is true.
        /// </summary>
        public static readonly DependencyProperty IsShowBgGridProperty =
            DependencyProperty.Register("IsShowBgGrid", typeof(bool), typeof(DesignerCanvas), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Backing field for the SelectionService property; it stays null until that property is
        /// first read.
        /// </summary>
        private SelectionService selectionService;

        public DesignerCanvas()
        {
            DesignerResources.Merge(this);
            AllowDrop = true;
            Focusable = true;
            // A transparent rather than null background makes the empty area hit-testable; without
            // it, clicks and drops on blank canvas would not reach OnMouseDown or OnDrop.
            Background = Brushes.Transparent;
            // These minimums keep a large working area even when MeasureOverride reports a smaller
            // extent for few or no children.
            MinWidth = 2000;
            MinHeight = 1500;
            ClipToBounds = true;
            // One context menu is built per canvas; its Opened handler records where the menu was
            // opened so the add entries place items there.
            ContextMenu = CreateContextMenu();
        }

        /// <summary>
        /// 是否显示背景网格
        /// </summary>
        public bool IsShowBgGrid
        {
            get { return (bool)GetValue(IsShowBgGridProperty); }
            set { SetValue(IsShowBgGridProperty, value); }
        }

        /// <summary>
        /// 选择管理
        /// </summary>
        public SelectionService SelectionService
        {
            get
            {
                // Created on first access and then reused, so every caller shares the same
                // selection list.
                if (selectionService == null) selectionService = new SelectionService(this);
                return selectionService;
            }
        }

        /// <summary>
        /// 画布上所有的 DesignerItem
        /// </summary>
        public IEnumerable<DesignerItem> DesignerItems
        {
            // Children can hold other element types, so only DesignerItem instances are yielded.
            // The sequence is lazy, which is why code that removes children takes a ToList copy
            // first.
            get { return Children.OfType<DesignerItem>(); }
        }

        #region 绘制
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // Nothing extra is drawn when the grid is turned off; base rendering still paints the
            // background.
            if (!IsShowBgGrid) return;

            // A line every 20 units; each fifth line is drawn thicker. For example, vertical lines
            // at x = 0, 100 and 200 (n = 0, 5, 10) use the thick pen, and those at 20–80 use the
            // thin one.
            double step = 20;
            Pen thin = new Pen(new SolidColorBrush(Color.FromArgb(0x30, 0x80, 0x80, 0x80)), 0.5);
            Pen thick = new Pen(new SolidColorBrush(Color.FromArgb(0x50, 0x80, 0x80, 0x80)), 1);
            // Freezing the pens makes them read-only, which lets WPF skip change tracking for them
            // while drawing.
            thin.Freeze();
            thick.Freeze();
            // The grid covers the laid-out size, so it grows with the extent computed in
            // MeasureOverride and the minimum size set in the constructor.
            double w = ActualWidth, h = ActualHeight;
            int n = 0;
            for (double x = 0; x <= w; x += step, n++)
            {
                dc.DrawLine(n % 5 == 0 ? thick : thin, new Point(x, 0), new Point(x, h));
            }
            n = 0;
            for (double y = 0; y <= h; y += step, n++)
            {
                dc.DrawLine(n % 5 == 0 ? thick : thin, new Point(0, y), new Point(w, y));
            }
        }

        /// <summary>
        /// The canvas reports the bottom-right corner reached by its farthest child, so an
        /// enclosing ScrollViewer can scroll to every item. Example: a child at Left 300 with
        /// desired width 150 gives a width of at least 450, which becomes 460 after the margin.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            Size size = new Size();
            foreach (UIElement element in InternalChildren)
            {
                double left = Canvas.GetLeft(element);
                double top = Canvas.GetTop(element);
                // Children without an explicit position are treated as sitting at 0.
                left = double.IsNaN(left) ? 0 : left;
                top = double.IsNaN(top) ? 0 : top;

                element.Measure(constraint);

                Size desiredSize = element.DesiredSize;
                if (!double.IsNaN(desiredSize.Width) && !double.IsNaN(desiredSize.Height))
                {
                    size.Width = Math.Max(size.Width, left + desiredSize.Width);
                    size.Height = Math.Max(size.Height, top + desiredSize.Height);
                }
            }
            // A 10-unit margin beyond the farthest child keeps the last item from touching the
            // edge.
            size.Width += 10;
            size.Height += 10;
            return size;
        }
        #endregion

        #region 鼠标、键盘
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Source equals the canvas only when the click lands on empty space; clicks on items
            // carry the item as Source. Taking focus here lets the Delete key reach OnKeyDown.
            if (e.Source == this)
            {
                SelectionService.ClearSelection();
                Focus();
                e.Handled = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Delete pressed while typing in a TextBox is left to the text box, so editing text
            // does not remove components.
            if (e.Key == Key.Delete && !(e.OriginalSource is TextBox))
            {
                DeleteSelection();
                e.Handled = true;
            }
        }

        private ContextMenu CreateContextMenu()
        {
            ContextMenu menu = new ContextMenu();
            // Save and Open do no I/O in this class; they only bubble SaveData/OpenData for an
            // ancestor to handle.
            menu.Items.Add(CreateMenuItem("Save", (s, e) => RaiseEvent(new RoutedEventArgs(SaveDataEvent, this))));
            menu.Items.Add(CreateMenuItem("Open", (s, e) => RaiseEvent(new RoutedEventArgs(OpenDataEvent, this))));
            menu.Items.Add(new Separator());
            menu.Items.Add(CreateMenuItem("Select All", (s, e) => SelectionService.SelectAll()));
            menu.Items.Add(CreateMenuItem("Delete", (s, e) => DeleteSelection()));
            menu.Items.Add(new Separator());
            // Each add entry places a fixed-size component of its type at LastMenuPoint, the mouse
            // position captured when the menu opened.
            menu.Items.Add(CreateMenuItem("Rack", (s, e) => AddNewItem(new Racks() { RacksName = "Rack x4", ItemCount = 4 }, LastMenuPoint, new Size(220, 260))));
            menu.Items.Add(CreateMenuItem("Speaker", (s, e) => AddNewItem(new SpeakerBox(), LastMenuPoint, new Size(120, 160))));
            menu.Items.Add(CreateMenuItem("Processor", (s, e) => AddNewItem(new ProcessorItem(), LastMenuPoint, new Size(200, 60))));
            // Captured on Opened rather than on click, because by click time the mouse is over the
            // menu item, not the canvas.
            menu.Opened += (s, e) => LastMenuPoint = Mouse.GetPosition(this);
            return menu;
        }

        /// <summary>
        /// Fallback position for menu-created items before the menu has ever been opened.
        /// </summary>
        private Point LastMenuPoint = new Point(20, 20);

        /// <summary>
        /// 组件的右键菜单：进入设备控制界面、置顶、删除
        /// </summary>
        private ContextMenu CreateItemMenu(DesignerItem item)
        {
            // Each item gets its own menu whose handlers capture that item, so the entries always
            // act on the component that was right-clicked.
            ContextMenu menu = new ContextMenu();
            // The Control and Front/Back entries exist only when the content is a DeviceItem.
            if (item.Content is DeviceItem)
            {
                menu.Items.Add(CreateMenuItem("Control", (s, e) => (item.Content as DeviceItem).IntoControl()));
                menu.Items.Add(CreateMenuItem("Front / Back", (s, e) => item.isDisplayBack = !item.isDisplayBack));
            }
            // The item is raised one level above the current top. Example: items at z-index 0, 1
            // and 2 make this one 3.
            menu.Items.Add(CreateMenuItem("Bring to Front", (s, e) => Canvas.SetZIndex(item, DesignerItems.Max(it => Canvas.GetZIndex(it)) + 1)));
            menu.Items.Add(CreateMenuItem("Delete", (s, e) =>
            {
                // Deleting a selected item deletes the whole selection with it; an unselected item
                // is removed on its own.
                if (item.IsSelected) DeleteSelection();
                else RemoveItem(item);
            }));
            return menu;
        }

        /// <summary>
        /// Builds a menu entry with a header and a click handler.
        /// </summary>
        private static MenuItem CreateMenuItem(string header, RoutedEventHandler click)
        {
            MenuItem item = new MenuItem();
            item.Header = header;
            item.Click += click;
            return item;
        }
        #endregion

        #region 拖放
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            // Only payloads carrying a DragObject are accepted; anything else shows the no-drop
            // cursor and is ignored in OnDrop.
            e.Effects = e.Data.GetDataPresent(typeof(DragObject)) ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// A new component is built from the dragged toolbox element, and the drop point becomes
        /// its centre, clamped so it does not start at a negative coordinate. Example: 150×80
        /// dropped at (300, 200) lands at (225, 160); dropped at (50, 30) it lands at (0, 0).
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            DragObject dragObject = e.Data.GetData(typeof(DragObject)) as DragObject;
            if (dragObject == null || dragObject.Item == null) return;

            FrameworkElement content = CreateContent(dragObject.Item);
            if (content == null) return;

            Point position = e.GetPosition(this);
            // 150×80 is used when the DragObject carries no size.
            Size size = dragObject.DesiredSize ?? new Size(150, 80);
            AddNewItem(content, new Point(Math.Max(0, position.X - size.Width / 2), Math.Max(0, position.Y - size.Height / 2)), size);

            //设备只能在画布上出现一次：从工具栏移除
            if (content is DeviceItem)
            {
                // The as-cast binds tighter than ??, so this uses dragObject.Source if present and
                // otherwise the dragged element's parent cast to ItemsControl.
                ItemsControl toolbox = dragObject.Source ?? dragObject.Item.Parent as ItemsControl;
                FrameworkElement source = dragObject.Item;
                //拖放结束后再移除拖动源
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The Contains check makes the deferred removal do nothing if the element has
                    // already left the toolbox.
                    if (toolbox != null && toolbox.Items.Contains(source))
                    {
                        toolbox.Items.Remove(source);
                    }
                }));
            }
            e.Handled = true;
        }

        /// <summary>
        /// 由工具栏组件生成画布上的新组件
        /// </summary>
        private FrameworkElement CreateContent(FrameworkElement source)
        {
            // A DeviceItem is rebuilt from its group info instead of being cloned through XAML;
            // other elements go through the XAML round trip.
            if (source is DeviceItem)
            {
                DeviceItem dev = new DeviceItem();
                dev.setDeviceGroup_Info((source as DeviceItem).getDeviceGroup_Info());
                return dev;
            }
            return CloneElement(source);
        }

        /// <summary>
        /// 以 XAML 复制组件（保存前清除不能保存的数据）
        /// </summary>
        private static FrameworkElement CloneElement(FrameworkElement source)
        {
            // The XAML round trip yields a new, independent element with no visual parent, so it
            // can be placed in a DesignerItem. A failure in either direction gives null, and
            // OnDrop then ignores the drop.
            string xaml = SaveContent(source);
            if (xaml == null) return null;
            return LoadContent(xaml) as FrameworkElement;
        }

        /// <summary>
        /// Returns null for null content or any serialization error, and callers treat null as
        /// "skip this item".
        /// </summary>
        private static string SaveContent(object content)
        {
            if (content == null) return null;
            GroupSerializedData gsd = content as GroupSerializedData;
            try
            {
                // ClearUnwantedData(true) runs just before serialization. The finally block calls
                // it with false even when XamlWriter throws, so the object is not left in its
                // pre-save state.
                if (gsd != null) gsd.ClearUnwantedData(true);
                return XamlWriter.Save(content);
            }
            catch (Exception ex)
            {
                Console.WriteLine("DesignerCanvas save: " + ex.Message);
                return null;
            }
            finally
            {
                if (gsd != null) gsd.ClearUnwantedData(false);
            }
        }

        /// <summary>
        /// Any parse or load error, including a null string from a missing Content element
        /// (StringReader throws inside the try), returns null.
        /// </summary>
        private static object LoadContent(string xaml)
        {
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // With DTDs prohibited and no resolver, text containing a DTD throws and is caught
                // here, and no external resources are fetched while reading.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(new StringReader(xaml), settings))
                {
                    return XamlReader.Load(reader);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("DesignerCanvas load: " + ex.Message);
                return null;
            }
        }
        #endregion

        #region 增删
        /// <summary>
        /// 在画布上放置新组件
        /// </summary>
        public DesignerItem AddNewItem(FrameworkElement content, Point position, Size size)
        {
            // All items are created here except those rebuilt by loadChildrenXElement. Each new
            // item becomes the sole selection, and its add event is raised once its content can be
            // reported.
            DesignerItem item = new DesignerItem();
            item.Content = content;
            item.Width = size.Width;
            item.Height = size.Height;
            Canvas.SetLeft(item, position.X);
            Canvas.SetTop(item, position.Y);
            // Using the current child count as z-index puts the new item above items added earlier
            // this way.
            Canvas.SetZIndex(item, Children.Count);
            item.ContextMenu = CreateItemMenu(item);
            Children.Add(item);
            item.ApplyTemplate();

            // The new item replaces any previous selection, and the canvas takes focus so Delete
            // applies to it.
            SelectionService.SelectItem(item);
            Focus();

            // The handler removes itself on first run, so the add event fires once. It checks
            // Children first, so an item deleted before loading raises no add event.
            if (content is GroupItem_Page && !content.IsLoaded)
            {
                //组组件加载后才生成它的页，加载后再通知
                RoutedEventHandler onLoaded = null;
                onLoaded = (s, e) =>
                {
                    content.Loaded -= onLoaded;
                    if (Children.Contains(item)) RaiseAddEvent(content);
                };
                content.Loaded += onLoaded;
            }
            else
            {
                RaiseAddEvent(content);
            }
            return item;
        }

        /// <summary>
        /// Devices and groups go to AddDevice, and racks, speakers and processors to AddOthers; any
        /// other content type raises no event.
        /// </summary>
        private void RaiseAddEvent(object content)
        {
            if (content is DeviceItem || content is GroupItem_Page)
            {
                RaiseEvent(new RoutedEventArgs(AddDeviceEvent, content));
            }
            else if (content is Racks || content is SpeakerBox || content is ProcessorItem)
            {
                RaiseEvent(new RoutedEventArgs(AddOthersEvent, content));
            }
        }

        /// <summary>
        /// Mirrors RaiseAddEvent's type split for deletions, with the same silent case for other
        /// types.
        /// </summary>
        private void RaiseDeleteEvent(object content)
        {
            if (content is DeviceItem || content is GroupItem_Page)
            {
                RaiseEvent(new RoutedEventArgs(DeleteDeviceEvent, content));
            }
            else if (content is Racks || content is SpeakerBox || content is ProcessorItem)
            {
                RaiseEvent(new RoutedEventArgs(DeleteOthersEvent, content));
            }
        }

        /// <summary>
        /// 删除选中的组件
        /// </summary>
        public void DeleteSelection()
        {
            // CurrentSelection returns the live list that ClearSelection empties, so a copy is
            // taken first; without it the loop would see no items.
            List<DesignerItem> items = SelectionService.CurrentSelection.ToList();
            SelectionService.ClearSelection();
            foreach (DesignerItem item in items)
            {
                RemoveItem(item);
            }
        }

        /// <summary>
        /// 删除一个组件（机架中装填的组件留在画布上）
        /// </summary>
        public void RemoveItem(DesignerItem item)
        {
            // Items already removed or not on this canvas are ignored, so deleting twice does not
            // raise a second delete event.
            if (item == null || !Children.Contains(item)) return;

            //从机架中取出
            foreach (Rack_Item ri in AllRackItems())
            {
                // Any rack slot still holding the item is emptied so no slot keeps pointing at an
                // element that is gone.
                if (ri.getFillItem() == item) ri.setFillItem(null);
            }
            //机架中装填的组件取出
            Racks racks = item.Content as Racks;
            if (racks != null)
            {
                foreach (object o in racks.Items)
                {
                    Rack_Item ri = o as Rack_Item;
                    if (ri != null && ri.getFillItem() != null)
                    {
                        // Items filled into a deleted rack stay on the canvas; ParentID set to
                        // Guid.Empty marks them as no longer in a rack.
                        ri.getFillItem().ParentID = Guid.Empty;
                        ri.setFillItem(null);
                    }
                }
            }

            Children.Remove(item);
            // The delete event is raised after removal, with the content as Source.
            RaiseDeleteEvent(item.Content);
        }

        /// <summary>
        /// Walks a snapshot of the current items and yields each Rack_Item from every Racks
        /// content. Because iteration is lazy, callers see slot changes made while they loop.
        /// </summary>
        private IEnumerable<Rack_Item> AllRackItems()
        {
            foreach (DesignerItem di in DesignerItems.ToList())
            {
                Racks racks = di.Content as Racks;
                if (racks == null) continue;
                foreach (object o in racks.Items)
                {
                    if (o is Rack_Item) yield return o as Rack_Item;
                }
            }
        }
        #endregion

        #region 移动
        /// <summary>
        /// 移动选中的组件
        /// </summary>
        public void MoveSelection(Vector delta)
        {
            // The delta is clamped so the leftmost and topmost selected items stop at 0 while the
            // group keeps its spacing. Example: the smallest Left is 5 and delta.X is −20, so dx =
            // max(−5, −20) = −5 and every item moves 5 left.
            List<DesignerItem> items = SelectionService.CurrentSelection.ToList();
            double minLeft = double.MaxValue, minTop = double.MaxValue;
            foreach (DesignerItem item in items)
            {
                double left = Canvas.GetLeft(item), top = Canvas.GetTop(item);
                minLeft = Math.Min(minLeft, double.IsNaN(left) ? 0 : left);
                minTop = Math.Min(minTop, double.IsNaN(top) ? 0 : top);
            }
            double dx = Math.Max(-minLeft, delta.X);
            double dy = Math.Max(-minTop, delta.Y);
            foreach (DesignerItem item in items)
            {
                double left = Canvas.GetLeft(item), top = Canvas.GetTop(item);
                Canvas.SetLeft(item, (double.IsNaN(left) ? 0 : left) + dx);
                Canvas.SetTop(item, (double.IsNaN(top) ? 0 : top) + dy);

                //移出机架
                foreach (Rack_Item ri in AllRackItems())
                {
                    if (ri.getFillItem() == item)
                    {
                        ri.setFillItem(null);
                        item.ParentID = Guid.Empty;
                    }
                }
                //机架移动时更新其子项位置
                Racks racks = item.Content as Racks;
                if (racks != null)
                {
                    foreach (object o in racks.Items)
                    {
                        Rack_Item ri = o as Rack_Item;
                        DesignerItem fill = ri != null ? ri.getFillItem() : null;
                        if (fill != null && !items.Contains(fill))
                        {
                            Canvas.SetLeft(fill, Canvas.GetLeft(fill) + dx);
                            Canvas.SetTop(fill, Canvas.GetTop(fill) + dy);
                        }
                    }
                }
            }
            // The canvas extent is recalculated so scrolling follows items moved past the previous
            // bounds.
            InvalidateMeasure();
        }

        /// <summary>
        /// 移动结束：放在机架空位上时装入机架
        /// </summary>
        public void EndMove(DesignerItem item, Point position)
        {
            // Tries each rack except the moved item itself. Rack content is never offered to a
            // rack, and the first rack whose setItemGroup accepts the item at this position wins.
            foreach (DesignerItem di in DesignerItems.ToList())
            {
                Racks racks = di.Content as Racks;
                if (racks == null || di == item) continue;
                racks.setItemPosition();
                if (!(item.Content is Racks) && racks.setItemGroup(item, position))
                {
                    racks.showItemAdorner();
                    break;
                }
            }
            // After any insertion, setItemPosition runs again on every rack on the canvas.
            foreach (DesignerItem di in DesignerItems.ToList())
            {
                Racks racks = di.Content as Racks;
                if (racks != null) racks.setItemPosition();
            }
        }
        #endregion

        #region 保存、读取
        /// <summary>
        /// 把画布上的组件保存为 XElement
        /// </summary>
        public XElement getChildrenXElement()
        {
            // Produces Root/DesignerItems/DesignerItem elements with position, size, IDs, z-index,
            // isDisplayBack and the content's XAML text. Items whose content fails to serialize
            // are dropped without notice.
            XElement items = new XElement("DesignerItems");
            foreach (DesignerItem item in DesignerItems)
            {
                string xaml = SaveContent(item.Content);
                if (xaml == null) continue;

                double left = Canvas.GetLeft(item), top = Canvas.GetTop(item);
                // XElement writes doubles with XmlConvert's culture-independent format, which
                // matches the invariant-culture parse in ReadDouble. An unset Width or Height
                // falls back to the rendered size.
                items.Add(new XElement("DesignerItem",
                    new XElement("Left", double.IsNaN(left) ? 0 : left),
                    new XElement("Top", double.IsNaN(top) ? 0 : top),
                    new XElement("Width", double.IsNaN(item.Width) ? item.ActualWidth : item.Width),
                    new XElement("Height", double.IsNaN(item.Height) ? item.ActualHeight : item.Height),
                    new XElement("ID", item.ID),
                    new XElement("ParentID", item.ParentID),
                    new XElement("zIndex", Canvas.GetZIndex(item)),
                    new XElement("isDisplayBack", item.isDisplayBack),
                    new XElement("Content", xaml)));
            }
            return new XElement("Root", items);
        }

        /// <summary>
        /// 由 XElement 读取画布上的组件（先清空画布）
        /// </summary>
        public void loadChildrenXElement(XElement layoutLoad)
        {
            // A null layout leaves the canvas untouched. Otherwise the canvas is cleared first,
            // even if the layout then turns out to have no DesignerItems element.
            if (layoutLoad == null) return;

            SelectionService.ClearSelection();
            // Old items are removed directly rather than through RemoveItem; each still raises its
            // delete event.
            foreach (DesignerItem old in DesignerItems.ToList())
            {
                Children.Remove(old);
                RaiseDeleteEvent(old.Content);
            }

            XElement items = layoutLoad.Element("DesignerItems");
            if (items == null) return;

            List<DesignerItem> loaded = new List<DesignerItem>();
            foreach (XElement xe in items.Elements("DesignerItem"))
            {
                // Entries with missing or unloadable content, or content that is not a UIElement,
                // are skipped.
                object content = LoadContent((string)xe.Element("Content"));
                if (!(content is UIElement)) continue;

                // A missing or malformed ID gets a fresh GUID, and a missing ParentID becomes
                // Guid.Empty.
                DesignerItem item = new DesignerItem(ReadGuid(xe, "ID"));
                item.ParentID = ReadGuid(xe, "ParentID");
                item.Width = ReadDouble(xe, "Width", 150);
                item.Height = ReadDouble(xe, "Height", 80);
                item.isDisplayBack = (bool?)xe.Element("isDisplayBack") ?? false;
                Canvas.SetLeft(item, ReadDouble(xe, "Left", 0));
                Canvas.SetTop(item, ReadDouble(xe, "Top", 0));
                // Without a stored zIndex, the child count at that moment is used, as in
                // AddNewItem.
                Canvas.SetZIndex(item, (int?)xe.Element("zIndex") ?? Children.Count);
                item.Content = content;
                // Unlike AddNewItem, loading selects nothing and raises no event yet; events wait
                // until rack links are restored.
                item.ContextMenu = CreateItemMenu(item);
                Children.Add(item);
                loaded.Add(item);
            }

            //机架：装填的组件
            foreach (DesignerItem di in loaded)
            {
                Racks racks = di.Content as Racks;
                if (racks == null) continue;
                foreach (object o in racks.Items)
                {
                    Rack_Item ri = o as Rack_Item;
                    if (ri == null) continue;
                    // A slot is filled with the loaded item whose ID equals the slot's Fill_Guid.
                    // An empty Fill_Guid matches nothing, so unfilled slots stay empty.
                    DesignerItem fill = loaded.FirstOrDefault(it => it.ID.Equals(ri.Fill_Guid) && !ri.Fill_Guid.Equals(Guid.Empty));
                    if (fill != null)
                    {
                        ri.setFillItem(fill);
                    }
                    // AddRackItem is raised for every rack slot, filled or not, with the Rack_Item
                    // as Source.
                    RaiseEvent(new RoutedEventArgs(AddRackItemEvent, ri));
                }
            }

            // Add events come last, so listeners see the fully rebuilt canvas. Group content is
            // reported here without waiting for Loaded.
            foreach (DesignerItem di in loaded)
            {
                RaiseAddEvent(di.Content);
            }
            InvalidateMeasure();
        }

        /// <summary>
        /// Example: a missing or unparsable ID yields Guid.NewGuid(), while any other field, such
        /// as ParentID, yields Guid.Empty.
        /// </summary>
        private static Guid ReadGuid(XElement xe, string name)
        {
            Guid g;
            XElement e = xe.Element(name);
            if (e != null && Guid.TryParse(e.Value, out g)) return g;
            return name == "ID" ? Guid.NewGuid() : Guid.Empty;
        }

        /// <summary>
        /// Parses with the invariant culture so "12.5" reads the same on any system locale. A
        /// missing element, unparsable text or NaN returns def; for example, Width "abc" gives 150.
        /// </summary>
        private static double ReadDouble(XElement xe, string name, double def)
        {
            XElement e = xe.Element(name);
            double d;
            if (e != null && double.TryParse(e.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) && !double.IsNaN(d))
                return d;
            return def;
        }
        #endregion
    }

    /// <summary>
    /// DesignerCanvas 的选中管理
    /// </summary>
    public class SelectionService
    {
        private readonly DesignerCanvas designerCanvas;
        /// <summary>
        /// CurrentSelection hands out this same list, so callers see later changes to it and must
        /// copy it before clearing.
        /// </summary>
        private readonly List<DesignerItem> currentSelection = new List<DesignerItem>();

        public SelectionService(DesignerCanvas canvas)
        {
            designerCanvas = canvas;
        }

        public List<DesignerItem> CurrentSelection
        {
            get { return currentSelection; }
        }

        public void SelectItem(DesignerItem item)
        {
            ClearSelection();
            AddToSelection(item);
        }

        public void AddToSelection(DesignerItem item)
        {
            // Duplicates are ignored, so an item appears at most once and IsSelected is set once.
            if (item == null || currentSelection.Contains(item)) return;
            item.IsSelected = true;
            currentSelection.Add(item);
        }

        public void RemoveFromSelection(DesignerItem item)
        {
            if (item == null) return;
            // IsSelected is reset even when the item was not in the list.
            item.IsSelected = false;
            currentSelection.Remove(item);
        }

        public void ClearSelection()
        {
            // Flags are reset before the list is emptied; otherwise the items would stay marked as
            // selected.
            currentSelection.ForEach(item => item.IsSelected = false);
            currentSelection.Clear();
        }

        public void SelectAll()
        {
            // Any previous selection is dropped, then every DesignerItem now on the canvas is
            // added.
            ClearSelection();
            foreach (DesignerItem item in designerCanvas.DesignerItems)
            {
                AddToSelection(item);
            }
        }
    }
}
