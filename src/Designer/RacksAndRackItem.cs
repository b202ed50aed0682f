/*
 * Racks is an items control whose items are Rack_Item slots. On load it creates ItemCount empty
 * slots, computes each slot's canvas rectangle from the parent DesignerItem's position and scale,
 * and binds its IsSelected to that container. setItemGroup drops a DesignerItem into the first
 * empty slot whose rectangle holds the drop point, sizing and placing it to match the slot and
 * recording the rack's ID as its ParentID. Selecting the rack shows an adorner on each filled
 * slot, and deselecting hides them; UnFill_Item moves a held item back out onto the canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// 机架设计控件，也是一个容器，内部包含许多RackItem
    /// </summary>
    public class Racks : ItemsControl
    {
        /// <summary>
        /// LoadBinding binds this one-way from the parent DesignerItem, and every change calls
        /// showItemAdorner.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register("IsSelected", typeof(bool), typeof(Racks), new PropertyMetadata(false, BoolPropertyChanged));//添加静态回调
        /// <summary>
        /// Only initItems reads this, so a new value takes effect the next time the rack raises
        /// Loaded.
        /// </summary>
        private int itemCount;
        public int ItemCount
        {
            get { return itemCount; }
            set
            {
                if (itemCount != value)
                {
                    itemCount = value;

                }
            }
        }
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        #region 依赖属性


        /// <summary>
        /// Its change callback keeps the name within 32 bytes of Encoding.Default.
        /// </summary>
        public static readonly DependencyProperty RacksNameProperty =
        DependencyProperty.Register("RacksName", typeof(string), typeof(Racks), new PropertyMetadata("", RacksNamePropertyChanged));//添加静态回调
        public string RacksName
        {
            get { return (string)GetValue(RacksNameProperty); }
            set { SetValue(RacksNameProperty, value); }
        }
        #endregion

        #region 机架构造函数
        public Racks()
        {
            // Slots are created before setItemPosition so it has items to place, and this sequence
            // runs each time the rack is loaded.
            this.Loaded += (sender, e) =>
            {
                initItems();
                setItemPosition();
                LoadBinding();
            };
        }

        /// <summary>
        /// Items added without their own container are wrapped in a Rack_Item, while Rack_Item
        /// instances serve as their own containers, so the slots from initItems are used directly.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new Rack_Item();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is Rack_Item;
        }
        #endregion
        #region 机架方法


        private void initItems()
        {
            // The slots are rebuilt only when their count differs from ItemCount, so a reload with
            // matching slots keeps their fill state; a mismatch clears every slot, including
            // filled ones.
            if (Items.Count != ItemCount)
            {
                Items.Clear();
                for (int i = 0; i < ItemCount; i++)
                {
                    Rack_Item item = new Rack_Item();
                    this.AddChild(item);
                }
            }
        }
        /// <summary>
        /// 为其子项目计算绝对坐标
        /// </summary>
        public void setItemPosition()
        {
            // Positions are derived from the container's canvas position and scale, so they are
            // computed only when the rack sits in a DesignerItem.
            if (this.Parent is DesignerItem)
            {
                DesignerItem des = this.Parent as DesignerItem;

                ScaleTransform sf1 = des.LayoutTransform as ScaleTransform;
                // A container without a ScaleTransform gets an identity transform, so the later
                // read in setItemGroup finds one.
                if (sf1 == null)
                { //容器没有放缩
                    sf1 = new ScaleTransform(1, 1);
                    des.LayoutTransform = sf1;
                }
                Point scale_curt = new Point(sf1.ScaleX, sf1.ScaleY);
                double posX = Canvas.GetLeft(des);
                double posY = Canvas.GetTop(des);
                // The first slot origin sits 15 by 40 units in from the container's top-left
                // corner, scaled: with the container at (100, 200) and a scale of (2, 0.5), the
                // origin passed on is (130, 220).
                double offsetX = 15 * (scale_curt.X);
                double offsetY = 40 * (scale_curt.Y);
                Point currentP = new Point(offsetX + posX, offsetY + posY);
                for (int i = 0; i < Items.Count; i++)
                {
                    Rack_Item item = Items[i] as Rack_Item;
                    item.UpdatePosition(currentP, scale_curt);
                }
            }
        }

        public void showItemAdorner()
        {
            // Requires the chain rack, then DesignerItem, then DesignerCanvas, and shows or hides
            // nothing otherwise. Each slot decides for itself from IsSelected and its own fill
            // state.
            DesignerCanvas designer = null;
                if (this.Parent is DesignerItem)
                {
                    DesignerItem des = this.Parent as DesignerItem;
                    if (des.Parent is DesignerCanvas)
                    {
                        designer = des.Parent as DesignerCanvas;
                    }
            }
            if (designer != null)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    Rack_Item item = Items[i] as Rack_Item;
                    item.ShowAdorner(designer,IsSelected);
                }
            }
        }
        /// <summary>
        /// 为其子项添加内容，设置内容位置与大小
        /// </summary>
        /// <param name="currentPosition">当前放下位置</param>
        public bool setItemGroup(DesignerItem designerItem, Point currentPosition)
        {
            // Slots are tried in item order and filled ones are skipped. The method returns true
            // once the item is placed, and false when no empty slot holds the point or the rack is
            // not in a DesignerItem.
            ItemCollection items = Items;

            DesignerItem des = this.Parent as DesignerItem;
            if (des == null) { return false; }            //机架的父级不是设计师容器
            for (int i = 0; i < items.Count; i++)
            {
                Rack_Item r_item = items.GetItemAt(i) as Rack_Item;
                if (!r_item.IsFill)
                {
                    if (r_item.rect.Contains(currentPosition))
                    {
                        // The dropped item copies the container's scale, and its size is divided
                        // by that scale because the slot rectangle is already scaled: a 200-wide
                        // slot at ScaleX 2 gives Width 100, which renders 200 wide.
                        ScaleTransform sf1 = des.LayoutTransform as ScaleTransform;
                        Point scale_curt = new Point(1, 1);
                        if (sf1 != null)
                        {
                            ScaleTransform sf = new ScaleTransform(sf1.ScaleX, sf1.ScaleY);
                            scale_curt.X = 1 / sf1.ScaleX;
                            scale_curt.Y = 1 / sf1.ScaleY;
                            designerItem.LayoutTransform = sf;
                        }
                        
                        designerItem.Width = r_item.rect.Width * scale_curt.X;
                        designerItem.Height = r_item.rect.Height * scale_curt.Y;
                        Canvas.SetLeft(designerItem, r_item.Position.X);
                        Canvas.SetTop(designerItem, r_item.Position.Y);
                        // The slot records the item and its ID, and the item records the rack
                        // container's ID as its ParentID, which links them both ways.
                        r_item.setFillItem(designerItem);
                        designerItem.ParentID = des.ID;
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
        /// <summary>
        /// 设计师component状态绑定状态
        /// </summary>
        private void LoadBinding()
        {
            // The binding is one-way, so the rack follows the container's selection but never
            // writes it back; without a DesignerItem parent no binding is made.
            DesignerItem des = this.Parent as DesignerItem;
            if (des != null)
            {
                Binding bind = new Binding("IsSelected");
                bind.Source = des;
                bind.Mode = BindingMode.OneWay;
                bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.SetBinding(IsSelectedProperty, bind);
            }
        }

        private static void BoolPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Any change of IsSelected, to true or to false, runs showItemAdorner again.
            if (obj is Racks)
            {
                Racks rs = obj as Racks;
                (rs).showItemAdorner();
            }
        }
        /// <summary>
        /// 依赖属性的回调函数
        /// </summary>
        private static void RacksNamePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Trims characters from the end until the Encoding.Default bytes fit in 32, then
            // writes the result back, which enters this callback again with a value that needs no
            // trimming.
            string value = (string)e.NewValue;            //将要改变的值
            byte[] abytes = Encoding.Default.GetBytes(value);

            if (abytes.Length > 32)
            {
                do
                {
                    value = value.Remove(value.Length - 1);
                    abytes = Encoding.Default.GetBytes(value);
                } while (abytes.Length > 32);
                obj.SetValue(RacksNameProperty, value);
            }
        }
    }

    /// <summary>
    /// One slot of a rack: it holds at most one DesignerItem, that item's ID, and the slot's area
    /// in canvas coordinates.
    /// </summary>
    public class Rack_Item : ContentControl
    {
        /// <summary>
        /// setFillItem keeps this true exactly while an item is held.
        /// </summary>
        public static readonly DependencyProperty IsFillProperty =
           DependencyProperty.Register("IsFill", typeof(bool), typeof(Rack_Item), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// The slot area used for drop hit-testing in setItemGroup; after UpdatePosition it
        /// includes the rack's scale.
        /// </summary>
        public Rect rect;
        Rack_ItemAdorner RI_Adornor;
        AdornerLayer RI_AdornerLayer;
        /// <summary>
        /// The scaled slot size from the last UpdatePosition, or the unscaled actual size after
        /// Loaded.
        /// </summary>
        public double Swidth;
        public double Sheght;
        Guid fillGuid;
        /// <summary>
        /// 插入项目的ID
        /// </summary>
        public Guid Fill_Guid { get { return fillGuid; } set { fillGuid = value; } }
        Point position;
        public Point Position
        {
            get { return position; }
            set
            {

                if (position != value)
                {
                    position = value;
                }
            }
        }
        /// <summary>
        /// The slot's top-right corner; it raises PropertyChanged when it moves.
        /// </summary>
        Point adornorP;
        public Point AdornorP
        {
            get { return adornorP; }
            set
            {
                if (adornorP != value)
                {
                    adornorP = value;
                    OnPropertyChanged("AdornorP");
                }
            }
        }
        DesignerItem fillItem; //装填的模块

        public Rack_Item()
        {
            rect = new Rect();
            // Builds the rectangle from Position and the unscaled actual size, and records that
            // size in Swidth and Sheght; the next UpdatePosition replaces these values with scaled
            // ones.
            this.Loaded += (sender, e) =>
            {
                //当前rackitem的坐标
                rect = new Rect(position, new Point(position.X + ActualWidth, position.Y + ActualHeight));
                Swidth = this.ActualWidth;
                Sheght = this.ActualHeight;
            };

            this.Unloaded += (sender, e) =>
            {
                // Removes the adorner when the slot leaves the tree, so a later ShowAdorner
                // creates a new one.
                if (this.RI_Adornor != null && RI_AdornerLayer != null)
                {
                    this.RI_AdornerLayer.Remove(RI_Adornor);
                    RI_Adornor = null;
                }
            };
        }

        public bool IsFill
        {
            get { return (bool)GetValue(IsFillProperty); }
            set { SetValue(IsFillProperty, value); }
        }
        /// <summary>
        /// 获取该Item所装填的元件
        /// </summary>
        public DesignerItem getFillItem()
        {
            return fillItem;
        }
        /// <summary>
        /// 装填，设置其子内容
        /// </summary>
        public void setFillItem(DesignerItem desItem)
        {
            // Assigning the item already held does nothing, and null empties the slot, clearing
            // IsFill and setting Fill_Guid to Guid.Empty.
            if (fillItem != desItem)
            {
                fillItem = desItem;
                this.IsFill = (desItem == null) ? false : true;
                if (fillItem != null) { Fill_Guid = fillItem.ID; }
                else { Fill_Guid = Guid.Empty; }
            }
        }
        /// <summary>
        /// 依据itemsControl的位置、大小（只计算，不赋值），更新其自身的位置大小
        /// </summary>
        /// <param name="p">为机架的控件位置</param>
        public void UpdatePosition(Point p, Point Scale)
        {
            //偏移量考虑缩放的
            Vector v1 = VisualTreeHelper.GetOffset(this);
            // The offset from VisualTreeHelper is unscaled, so it is multiplied by the scale
            // before it is added to the rack origin. With origin (130, 220), offset (0, 50), scale
            // (2, 0.5) and size 80 by 60, Position is (130, 245), the size is 160 by 30, and the
            // rectangle runs to (290, 275).
            Swidth = ActualWidth * Scale.X;
            Sheght = ActualHeight * Scale.Y;
            Position = new Point(p.X + v1.X * Scale.X, p.Y + v1.Y * Scale.Y);
            AdornorP = new Point(Position.X + Swidth, Position.Y);
            // Point is a value type, so reusing Scale as the bottom-right corner leaves the
            // caller's point untouched.
            Scale.X = Position.X + Swidth;
            Scale.Y = Position.Y + Sheght;
            rect = new Rect(Position, Scale);
        }

        public void UnFill_Item()
        {
            // Clears the item's ParentID, puts its left edge at the slot's horizontal centre on
            // the slot's top edge, and then empties the slot; an empty slot is left alone.
            if (getFillItem() != null)
            {
                getFillItem().ParentID = Guid.Empty;
                Canvas.SetLeft(getFillItem(), position.X + (Swidth / 2));
                Canvas.SetTop(getFillItem(), position.Y);
                setFillItem(null);
            }
        }

        public void ShowAdorner(DesignerCanvas designer, bool isShow)
        {
            // The adorner shows only for a selected rack on a filled slot. It is created on the
            // first show and kept, so later calls only toggle Visibility; if no adorner layer is
            // found, nothing is created.
            if (isShow && IsFill)
            {
                if (this.RI_Adornor == null)  //第一次显示
                {
                    RI_AdornerLayer = AdornerLayer.GetAdornerLayer(this);
                    if (RI_AdornerLayer != null)
                    {
                        RI_Adornor = new Rack_ItemAdorner(designer, this);
                        RI_AdornerLayer.Add(RI_Adornor);
                    }
                    else { return; }
                }
                RI_Adornor.Visibility = Visibility.Visible;
            }
            else
            {
                if (RI_Adornor != null)
                {
                    RI_Adornor.Visibility = Visibility.Hidden;
                }
            }
        }

        #region 属性变更事件
        /// <summary>
        /// Raised by the AdornorP setter.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the handler first keeps an unsubscribe on another thread from setting it to
            // null between the check and the call.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) //当事件不为空的时候进行触发
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
