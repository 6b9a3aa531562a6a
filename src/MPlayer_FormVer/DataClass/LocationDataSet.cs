/*
 * Holds a list of position samples together with the path they came from and the info file's date.
 */
using System;
using System.Collections.Generic;

namespace MPlayer_FormVer.DataClass
{
    public class LocationDataSet : IDisposable
    {
        public LocationDataSet()
        {
            Datas = new List<LocationData>();
        }

        /// <summary>
        /// The items are copied into a new list, so later changes to the datas_ list itself don't
        /// reach Datas, though the LocationData objects are shared; a null datas_ makes AddRange
        /// throw.
        /// </summary>
        public LocationDataSet(string path_, List<LocationData> datas_, DateTime infoFileDate_)
        {
            InfoFileDate = infoFileDate_;
            Path = path_;
            Datas = new List<LocationData>();
            Datas.AddRange(datas_);
        }

        /// <summary>
        /// The finalizer only drops the list reference.
        /// </summary>
        ~LocationDataSet()
        {
            Datas = null;
        }

        public DateTime InfoFileDate
        {
            get;
            set;
        }

        public List<LocationData> Datas { get; set; }

        public string Path { get; set; }

        public void Add(LocationData data_)
        {
            Datas.Add(data_);
        }

        public void AddRange(List<LocationData> datas_)
        {
            Datas.AddRange(datas_);
        }

        /// <summary>
        /// Clear and Dispose both empty the list and null Path but keep InfoFileDate; the object
        /// stays usable afterwards, with an empty, non-null Datas.
        /// </summary>
        public void Clear()
        {
            Datas.Clear();
            Path = null;
        }

        public void Dispose()
        {
            Datas.Clear();
            Path = null;
        }
    }
}
