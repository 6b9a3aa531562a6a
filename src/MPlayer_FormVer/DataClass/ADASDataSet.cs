/*
 * Holds a list of ADASData samples together with a video path and an info path, with methods that
 * append to the list or empty it and set both paths to null.
 */
using System.Collections.Generic;

namespace MPlayer_FormVer.DataClass
{
    public class ADASDataSet
    {
        public ADASDataSet()
        {
            this.Datas = new List<ADASData>();
        }

        /// <summary>
        /// Copies the given items into a new list, so later changes to datas_ do not alter Datas,
        /// though the ADASData objects themselves are shared.
        /// </summary>
        public ADASDataSet(List<ADASData> datas_, string videoPath_, string infoPath_)
        {
            this.VideoPath = videoPath_;
            this.InfoPath = infoPath_;

            this.Datas = new List<ADASData>();
            this.Datas.AddRange(datas_);
        }

        ~ADASDataSet()
        {
            this.Datas = null;
        }

        public List<ADASData> Datas { get; set; }
        public string VideoPath { get; set; }
        public string InfoPath { get; set; }

        public void Add(ADASData data_)
        {
            this.Datas.Add(data_);
        }

        public void AddRange( List<ADASData> datas_ )
        {
            this.Datas.AddRange(datas_);
        }

        public void Clear()
        {
            this.Datas.Clear();
            this.VideoPath = this.InfoPath = null;
        }

        public void Dispose()
        {
            this.Datas.Clear();
            this.VideoPath = this.InfoPath = null;
        }
    }

}
