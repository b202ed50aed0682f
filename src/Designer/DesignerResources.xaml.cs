/*
 * Wraps the designer styles as a ResourceDictionary and lets an element merge one instance of it
 * into its own resources.
 */
using System.Windows;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// 设计界面组件（DesignerItem、DeviceItem、组、机架、音箱、处理器）的样式，
    /// 由 DesignerCanvas、Toolbox 合并到自己的资源中
    /// </summary>
    public partial class DesignerResources : ResourceDictionary
    {
        public DesignerResources()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 合并到元素的资源
        /// </summary>
        public static void Merge(FrameworkElement element)
        {
            if (element == null) return;
            // If a DesignerResources is already merged, nothing is added, so repeated calls on one
            // element leave a single copy.
            foreach (ResourceDictionary rd in element.Resources.MergedDictionaries)
            {
                if (rd is DesignerResources) return;
            }
            element.Resources.MergedDictionaries.Add(new DesignerResources());
        }
    }
}
