/*
 * A content control on a DesignerCanvas that turns mouse input into selection, dragging and
 * resizing. A press first updates the canvas's SelectionService according to Shift or Ctrl. A
 * left-button press that the content left unhandled then captures the mouse and records a start
 * point. Later moves pass incremental offsets to the canvas's MoveSelection, and release reports
 * the drop point through EndMove. The template's resize thumb sets Width and Height directly,
 * while dragStart and isDragging carry drag state between the handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using 上位机控制程序1.Designer;

namespace 上位机控制程序1
{
    /// <summary>
    /// 设计画布（DesignerCanvas）上的容器：装载设备、组、机架、音箱、处理器等组件，
    /// 负责选中、拖动、缩放
    /// </summary>
    [TemplatePart(Name = "PART_ResizeThumb", Type = typeof(Thumb))]
    public class DesignerItem : ContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(DesignerItem), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Binds two-way by default, so a plain binding on this property also writes changes back
        /// to its source.
        /// </summary>
        public static readonly DependencyProperty isDisplayBackProperty =
            DependencyProperty.Register("isDisplayBack", typeof(bool), typeof(DesignerItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly Guid id;
        private Point? dragStart;
        private bool isDragging;

        public DesignerItem() : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// The ID is fixed for the item's lifetime; the parameterless constructor supplies a fresh
        /// Guid. MinWidth and MinHeight also serve as the lower bound for resizing.
        /// </summary>
        public DesignerItem(Guid id)
        {
            this.id = id;
            Focusable = false;
            MinWidth = 20;
            MinHeight = 20;
        }

        /// <summary>
        /// 组件的唯一ID（组件的 group_Guid）
        /// </summary>
        public Guid ID
        {
            get { return id; }
        }

        /// <summary>
        /// 装入机架时机架的ID，否则为 Guid.Empty
        /// </summary>
        public Guid ParentID { get; set; }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// 是否显示背面（设备组件绑定）
        /// </summary>
        public bool isDisplayBack
        {
            get { return (bool)GetValue(isDisplayBackProperty); }
            set { SetValue(isDisplayBackProperty, value); }
        }

        private DesignerCanvas Designer
        {
            // Checks the visual parent first, then the logical parent; it is null when the item is
            // not directly on a canvas, and the mouse handlers then do nothing.
            get { return VisualTreeHelper.GetParent(this) as DesignerCanvas ?? Parent as DesignerCanvas; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Thumb resize = GetTemplateChild("PART_ResizeThumb") as Thumb;
            if (resize != null)
            {
                // Removing before adding keeps a single handler if the template is applied more
                // than once.
                resize.DragDelta -= ResizeThumb_DragDelta;
                resize.DragDelta += ResizeThumb_DragDelta;
            }
        }

        //缩放
        private void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // An auto-sized item has a NaN Width, so the rendered size is the base. For example,
            // ActualWidth 100 with a change of -90 gives 10, which is raised to MinWidth 20.
            double w = (double.IsNaN(Width) ? ActualWidth : Width) + e.HorizontalChange;
            double h = (double.IsNaN(Height) ? ActualHeight : Height) + e.VerticalChange;
            Width = Math.Max(MinWidth, w);
            Height = Math.Max(MinHeight, h);
            e.Handled = true;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            DesignerCanvas designer = Designer;
            if (designer != null)
            {
                // Shift or Ctrl toggles this item's membership. A plain press on an unselected
                // item makes it the only selection, while a plain press on a selected item keeps
                // the whole selection so it can be dragged together.
                if ((Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Control)) != ModifierKeys.None)
                {
                    if (IsSelected) designer.SelectionService.RemoveFromSelection(this);
                    else designer.SelectionService.AddToSelection(this);
                }
                else if (!IsSelected)
                {
                    designer.SelectionService.SelectItem(this);
                }
            }
        }

        //移动：只处理子控件没有处理的鼠标事件（按钮、文本框等自己处理）
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Handled here means a child control already consumed the press, so no drag starts.
            if (e.Handled || Designer == null) return;
            dragStart = e.GetPosition(Designer);
            isDragging = false;
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            DesignerCanvas designer = Designer;
            if (dragStart == null || designer == null || e.LeftButton != MouseButtonState.Pressed) return;

            Point p = e.GetPosition(designer);
            Vector delta = p - dragStart.Value;
            // A dead zone below 2 pixels on both axes: a delta of (1,1) is ignored, but (3,0)
            // starts the drag. Once dragging, every move passes, and resetting dragStart to p
            // keeps each delta incremental.
            if (!isDragging && Math.Abs(delta.X) < 2 && Math.Abs(delta.Y) < 2) return;
            isDragging = true;
            designer.MoveSelection(delta);
            dragStart = p;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (dragStart != null)
            {
                DesignerCanvas designer = Designer;
                if (isDragging && designer != null)
                {
                    // Reached only after a real drag, so a simple click never reports a move end.
                    designer.EndMove(this, e.GetPosition(designer));
                }
                if (IsMouseCaptured) ReleaseMouseCapture();
                dragStart = null;
                isDragging = false;
            }
        }

        /// <summary>
        /// Clears the drag state when capture is lost outside a normal release, so a later move
        /// cannot continue a stale drag.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            dragStart = null;
            isDragging = false;
        }
    }
}
