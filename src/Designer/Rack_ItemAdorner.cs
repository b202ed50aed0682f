/*
 * Places a single button over a rack item on the designer canvas and keeps it sized and positioned
 * from the rack item's AdornorP and Sheght. The constructor makes a canvas the adorner's only
 * visual child, subscribes to the rack item's PropertyChanged and creates the button. Pressing the
 * button takes the item out of the rack and selects it on the canvas.
 */
using System.Windows;
using System.Windows.Media;

using System.Windows.Controls;
using System.Windows.Documents;

namespace 上位机控制程序1.Designer
{
    class Rack_ItemAdorner : Adorner
    {
        DesignerCanvas designerCanvas;

        Canvas adornerCanvas;

        Rack_Item rackItem;

        Button button;

        private VisualCollection visualChildren;

        public Rack_ItemAdorner(DesignerCanvas designer,Rack_Item rack_Item) : base(designer)
        {
            this.designerCanvas = designer;

            rackItem = rack_Item;

            adornerCanvas = new Canvas();

            // The collection holds only adornerCanvas, so VisualChildrenCount is 1 and
            // GetVisualChild serves index 0.
            visualChildren = new VisualCollection(this);

            visualChildren.Add(adornerCanvas);
            
            rackItem.PropertyChanged += AdornorPChanged;

            initButton();
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);


        }

        protected override int VisualChildrenCount
        {
            get { return visualChildren.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            // The canvas gets the designer canvas's full size, so the button's Canvas.Left/Top are
            // designer-canvas coordinates.
            adornerCanvas.Arrange(new Rect(0, 0, designerCanvas.ActualWidth, designerCanvas.ActualHeight));

            return finalSize;
        }

        private void initButton()
        {
            Style style = rackItem.FindResource("bt_export_style") as Style;

            button = new Button();

            if (style != null) { button.Style = style; }

            button.Click += (sender, e) =>
                {
                    // The fill item is read before UnFill_Item runs, so the selection afterwards
                    // targets the item that was in the rack.
                    DesignerItem fillitem = rackItem.getFillItem();

                    rackItem.UnFill_Item();

                    designerCanvas.SelectionService.SelectItem(fillitem);
                };

            this.adornerCanvas.Children.Add(button);

            // With Sheght 30 the button is 20 high and 10 wide, and its top sits at AdornorP.Y +
            // 10.
            button.Height = rackItem.Sheght / 3 * 2;
            button.Width = button.Height / 2;

            Canvas.SetLeft(button, rackItem.AdornorP.X);
            Canvas.SetTop(button, rackItem.AdornorP.Y + rackItem.Sheght / 3);
        }

        private void AdornorPChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on the rack item, not only AdornorP, repeats the size and
            // position calculation from initButton.
            button.Height = rackItem.Sheght / 3 * 2;
            button.Width = button.Height / 2;

            Canvas.SetLeft(button, rackItem.AdornorP.X);
            Canvas.SetTop(button, rackItem.AdornorP.Y + rackItem.Sheght / 3);
        }
    }
}
