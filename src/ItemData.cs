/*
 * Serializable data for one speaker entry: text fields, a channel count, and a raw parameter byte
 * array, plus a copy constructor that makes independent copies. The text and count properties
 * raise PropertyChanged on every set, even when the value is unchanged; Data, fileName and
 * isChange raise nothing.
 */
using System;
using System.ComponentModel;

namespace 上位机控制程序1
{
    /// <summary>
    /// 扬声器库中的一项 / 一个输出通道的扬声器数据
    /// </summary>
    [Serializable]
    public class ItemData : INotifyPropertyChanged
    {
        /// <summary>
        /// The event's backing field is excluded from serialization, so subscribers such as bound
        /// views are not written out with the data.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private int id;
        private string brand = "";
        private string family = "";
        private string model = "";
        private string ways = "";
        private string notes = "";
        /// <summary>
        /// Defaults to one channel for a new item.
        /// </summary>
        private int tdNum = 1;

        public ItemData()
        {
        }

        /// <summary>
        /// 复制一项(数据另存一份)
        /// </summary>
        public ItemData(ItemData ite)
        {
            // A null source leaves a default item: empty strings, TDNum of 1 and a one-byte Data
            // array.
            if (ite == null)
                return;
            ID = ite.ID;
            Brand = ite.Brand;
            Family = ite.Family;
            Model = ite.Model;
            Ways = ite.Ways;
            Notes = ite.Notes;
            TDNum = ite.TDNum;
            fileName = ite.fileName;
            isChange = ite.isChange;
            // Data is copied into a new array, so changing the copy's bytes leaves the source
            // unchanged; if the source array is null, the copy keeps the one-byte default.
            if (ite.Data != null)
            {
                Data = new byte[ite.Data.Length];
                ite.Data.CopyTo(Data, 0);
            }
        }

        public int ID { get { return id; } set { id = value; OnPropertyChanged("ID"); } }
        public string Brand { get { return brand; } set { brand = value; OnPropertyChanged("Brand"); } }
        public string Family { get { return family; } set { family = value; OnPropertyChanged("Family"); } }
        public string Model { get { return model; } set { model = value; OnPropertyChanged("Model"); } }
        /// <summary>
        /// 各分频段名称,以'|'分隔
        /// </summary>
        public string Ways { get { return ways; } set { ways = value; OnPropertyChanged("Ways"); } }
        public string Notes { get { return notes; } set { notes = value; OnPropertyChanged("Notes"); } }
        /// <summary>
        /// 分频段(通道)数
        /// </summary>
        public int TDNum { get { return tdNum; } set { tdNum = value; OnPropertyChanged("TDNum"); } }

        /// <summary>
        /// 扬声器参数数据(各通道输出数据)
        /// </summary>
        public byte[] Data { get; set; } = new byte[1];

        /// <summary>
        /// 库文件名(不含扩展名)
        /// </summary>
        public string fileName { get; set; } = "";

        /// <summary>
        /// 已载入新数据,尚未发送
        /// </summary>
        public bool isChange { get; set; }
    }
}
