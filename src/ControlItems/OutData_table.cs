/*
 * Holds the speaker library in ItemData_s and exposes a filtered view of it for a table. Two kinds
 * of filter must both pass. The first is text filters in nameFilters: substring matches on brand,
 * family and model, plus an exact channel count. The second is checkbox lists per column, which
 * LoadItem rebuilds from the current items. Each change ends in refreshFilter, which makes the
 * ListCollectionView run IsShow on every item again. AddItem and DeleteItem also renumber IDs and
 * rebuild the checkbox lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace 上位机控制程序1.ControlItems
{
    /// <summary>
    /// 筛选栏中的一个条件
    /// </summary>
    public class boolItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Nullable so a three-state checkbox can bind to it; only true counts as selected in the
        /// filters.
        /// </summary>
        private bool? selected = false;

        public boolItem(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool? isSelected
        {
            get { return selected; }
            set
            {
                selected = value;
                // Raised on every set, even when the value does not change.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("isSelected"));
            }
        }
    }

    /// <summary>
    /// 扬声器库表:库中的所有项目,以及按表头条件和名称的筛选
    /// </summary>
    public class OutData_table
    {
        /// <summary>
        /// 库中所有项目
        /// </summary>
        public ObservableCollection<ItemData> ItemData_s = new ObservableCollection<ItemData>();

        public ObservableCollection<boolItem> Brand_s = new ObservableCollection<boolItem>();
        public ObservableCollection<boolItem> Family_s = new ObservableCollection<boolItem>();
        public ObservableCollection<boolItem> Model_s = new ObservableCollection<boolItem>();
        public ObservableCollection<boolItem> TDNum_s = new ObservableCollection<boolItem>();
        public ObservableCollection<boolItem> Ways_s = new ObservableCollection<boolItem>();

        /// <summary>
        /// 名称筛选:0 Brand,1 Family,2 Model,3 通道数
        /// </summary>
        private readonly string[] nameFilters = { "", "", "", "" };

        /// <summary>
        /// Wraps ItemData_s itself, so added and removed items reach the view; IsShow decides which
        /// are visible.
        /// </summary>
        private readonly ListCollectionView filterView;

        public OutData_table()
        {
            filterView = new ListCollectionView(ItemData_s);
            filterView.Filter = IsShow;
        }

        /// <summary>
        /// 筛选后的项目(表格数据源)
        /// </summary>
        public IEnumerable ItemDatas_Filter
        {
            get { return filterView; }
        }

        public void AddItem(ItemData ite)
        {
            if (ite == null)
                return;
            ItemData_s.Add(ite);
            LoadItem();
            refreshFilter();
        }

        public void DeleteItem(ItemData ite)
        {
            if (ite == null)
                return;
            ItemData_s.Remove(ite);
            LoadItem();
            refreshFilter();
        }

        /// <summary>
        /// 由库中项目生成各列的筛选条件,保留已选的条件
        /// </summary>
        public void LoadItem()
        {
            // IDs are renumbered from 1 in collection order on each load, so deleting an item
            // shifts the IDs after it.
            int id = 1;
            foreach (ItemData ite in ItemData_s)
            {
                ite.ID = id++;
            }
            loadHeader(Brand_s, ItemData_s.Select(ite => ite.Brand));
            loadHeader(Family_s, ItemData_s.Select(ite => ite.Family));
            loadHeader(Model_s, ItemData_s.Select(ite => ite.Model));
            loadHeader(TDNum_s, ItemData_s.Select(ite => ite.TDNum.ToString()));
            // Ways joins several names with '|', so one item adds one entry per part; "A|B" yields
            // A and B.
            loadHeader(Ways_s, ItemData_s.SelectMany(ite => getWays(ite)));
        }

        private static IEnumerable<string> getWays(ItemData ite)
        {
            if (ite.Ways == null)
                return new string[0];
            return ite.Ways.Split('|');
        }

        private static void loadHeader(ObservableCollection<boolItem> ls, IEnumerable<string> names)
        {
            // Names selected before the rebuild stay selected if they still occur; names no longer
            // present disappear along with their selection.
            List<string> selected = ls.Where(b => b.isSelected == true).Select(b => b.Name).ToList();
            ls.Clear();
            // Nulls are skipped, duplicates are merged, and the list is sorted with the default
            // string comparer.
            foreach (string name in names.Where(n => n != null).Distinct().OrderBy(n => n))
            {
                boolItem bi = new boolItem(name);
                bi.isSelected = selected.Contains(name);
                ls.Add(bi);
            }
        }

        /// <summary>
        /// 表头条件改变后筛选
        /// </summary>
        /// <param name="id">1 Brand,2 Family,4 Model,8 TDNum,16 Ways,0 全部</param>
        public void FilterForHeaderS(int id)
        {
            // IsShow reads the checkbox selections live, so refreshing the view is enough.
            refreshFilter();
        }

        /// <summary>
        /// 清除一列的表头条件
        /// </summary>
        /// <param name="id">1 Brand,2 Family,4 Model,8 TDNum,16 Ways</param>
        public void clearFilterHeader(int id)
        {
            // id is a bit mask, so 5 clears Brand and Model together.
            if ((id & 1) != 0) clearSelected(Brand_s);
            if ((id & 2) != 0) clearSelected(Family_s);
            if ((id & 4) != 0) clearSelected(Model_s);
            if ((id & 8) != 0) clearSelected(TDNum_s);
            if ((id & 16) != 0) clearSelected(Ways_s);
            refreshFilter();
        }

        /// <summary>
        /// 清除所有筛选条件
        /// </summary>
        public void clearFilterHeader()
        {
            for (int i = 0; i < nameFilters.Length; i++)
                nameFilters[i] = "";
            // After the text filters are emptied, mask 31 clears all five checkbox lists and also
            // refreshes the view.
            clearFilterHeader(1 | 2 | 4 | 8 | 16);
        }

        private static void clearSelected(ObservableCollection<boolItem> ls)
        {
            foreach (boolItem bi in ls)
                bi.isSelected = false;
        }

        /// <summary>
        /// 名称筛选
        /// </summary>
        /// <param name="index">0 Brand,1 Family,2 Model,3 通道数("" 不限)</param>
        /// <param name="text">包含的文字</param>
        public void FilterForNameS(int index, string text)
        {
            if (index < 0 || index >= nameFilters.Length)
                return;
            // Null is stored as empty, which turns that filter off.
            nameFilters[index] = text ?? "";
            refreshFilter();
        }

        private void refreshFilter()
        {
            filterView.Refresh();
        }

        private static bool headerMatch(ObservableCollection<boolItem> ls, IEnumerable<string> values)
        {
            List<string> selected = ls.Where(b => b.isSelected == true).Select(b => b.Name).ToList();
            // An empty selection places no limit on the column.
            if (selected.Count == 0)
                return true;
            // For Ways, one selected way among the item's ways is enough.
            return values.Any(v => selected.Contains(v));
        }

        private static bool nameMatch(string value, string filter)
        {
            if (string.IsNullOrEmpty(filter))
                return true;
            if (value == null)
                return false;
            // Case-insensitive substring match; once a filter is set, an item whose field is null
            // fails.
            return value.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private bool IsShow(object obj)
        {
            ItemData ite = obj as ItemData;
            if (ite == null)
                return false;
            if (!nameMatch(ite.Brand, nameFilters[0])) return false;
            if (!nameMatch(ite.Family, nameFilters[1])) return false;
            if (!nameMatch(ite.Model, nameFilters[2])) return false;
            // The channel count must equal the text exactly: "2" keeps TDNum 2 but not 12.
            if (nameFilters[3] != "" && !ite.TDNum.ToString().Equals(nameFilters[3])) return false;

            // Checkbox filters come after the text filters, and the item is shown only if all of
            // them pass.
            if (!headerMatch(Brand_s, new string[] { ite.Brand })) return false;
            if (!headerMatch(Family_s, new string[] { ite.Family })) return false;
            if (!headerMatch(Model_s, new string[] { ite.Model })) return false;
            if (!headerMatch(TDNum_s, new string[] { ite.TDNum.ToString() })) return false;
            if (!headerMatch(Ways_s, getWays(ite))) return false;
            return true;
        }
    }
}
