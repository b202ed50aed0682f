/*
 * Holds one tab's header, content and saved group data, and raises PropertyChanged so bindings on
 * the tab strip update. The Header setter also copies the name into the current SaveGroup_Table.
 * Assigning a new SaveGroup gives it the page's header when the table has none.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using 上位机控制程序1.Variable;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// DesignerWindow 中一页（tbc_main 的一项）：页头、内容、保存的组数据
    /// </summary>
    public class PageItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty, so setting an empty header later raises no change.
        /// </summary>
        private string header = "";
        private object content;
        /// <summary>
        /// Tabs can be closed by default; DesignerWindow turns this off for the group page.
        /// </summary>
        private bool isRemoved = true;
        /// <summary>
        /// A default table exists so Header always has somewhere to write, even before SaveGroup is
        /// assigned.
        /// </summary>
        private SaveGroup_Table saveGroup = new SaveGroup_Table();

        public PageItem()
        {
        }

        public PageItem(string name, Frame frame)
        {
            Header = name;
            // A Tag that is already set is left as it is.
            if (frame != null && frame.Tag == null)
            {
                frame.Tag = frame.Content;//Frame.Content 要等导航完成才更新，页保存在 Tag 中
            }
            Content = frame;
        }

        /// <summary>
        /// 页头（组名），同时写入保存数据的表头
        /// </summary>
        public string Header
        {
            get { return header; }
            set
            {
                if (header != value)
                {
                    header = value;
                    if (saveGroup != null) saveGroup.Header = value;
                    OnPropertyChanged("Header");
                }
            }
        }

        /// <summary>
        /// 页内容（Frame 或控件）
        /// </summary>
        public object Content
        {
            get { return content; }
            set
            {
                if (!Equals(content, value))
                {
                    content = value;
                    OnPropertyChanged("Content");
                }
            }
        }

        /// <summary>
        /// 该页是否可以被关闭（移除）
        /// </summary>
        public bool IsRemoved
        {
            get { return isRemoved; }
            set
            {
                if (isRemoved != value)
                {
                    isRemoved = value;
                    OnPropertyChanged("IsRemoved");
                }
            }
        }

        /// <summary>
        /// 保存前调用，把组数据写入 SaveGroup
        /// </summary>
        public Action SaveAction { get; set; }

        /// <summary>
        /// 需要保存的组数据
        /// </summary>
        public SaveGroup_Table SaveGroup
        {
            get { return saveGroup; }
            set
            {
                // Null and the same instance are ignored, so SaveGroup never becomes null.
                if (value != null && saveGroup != value)
                {
                    saveGroup = value;
                    // A table read back with no header takes the page's header; a non-null header
                    // is kept even when it differs.
                    if (saveGroup.Header == null) saveGroup.Header = header;
                    OnPropertyChanged("SaveGroup");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
