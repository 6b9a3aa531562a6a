/*
 * Holds one acceleration and speed sample per ChartData and groups samples with their source path
 * in ChartDataSet. Time is stored as milliseconds from MainForm.Instance.UnixEpoch, and Date
 * converts to and from it. Both value constructors derive a planar magnitude and a direction angle
 * from X and Y when the sample is built, so later changes to X or Y do not update them.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MPlayer_FormVer.DataClass
{
    /// <summary>
    /// データ
    /// </summary>
    public class ChartData
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChartData()
        {
            // VectorValue, VectorAngle, the Info fields and SpeedValid keep their default values
            // of 0 or false here.
            this.TimeValue = 0;
            this.XValue = 0;
            this.YValue = 0;
            this.ZValue = 0;
            this.Speed = 0;
            this.GyroX = 0;
            this.GyroY = 0;
            this.GyroZ = 0;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="date_">測定日時</param>
        /// <param name="xValue_">X値</param>
        /// <param name="yValue_">Y値</param>
        /// <param name="zValue_">Z値</param>
        /// <param name="speed_">速度</param>
        public ChartData(long date_, double xValue_, double yValue_, double zValue_, double speed_)
        {
            // date_ is taken as milliseconds from MainForm.Instance.UnixEpoch, the same unit
            // TimeValue stores.
            this.TimeValue = date_;
            this.XValue = xValue_;
            this.YValue = yValue_;
            this.ZValue = zValue_;
            // GetAngle receives Y as its first argument gx_ and X as gy_, so the angle is measured
            // from the Y axis.
            this.VectorValue = GetVector(xValue_, yValue_, zValue_);
            this.VectorAngle = GetAngle(yValue_, xValue_);
            this.Speed = speed_;
            this.GyroX = 0;
            this.GyroY = 0;
            this.GyroZ = 0;
            this.InfoSpeed = 0;
            this.InfoBrake = 0;
            this.InfoBack = 0;
            this.InfoBlinkerLeft = 0;
            this.InfoBlinkerRight = 0;
        }

        /// <summary>
        /// Same as the constructor above, but the Date setter converts the DateTime into TimeValue.
        /// </summary>
        public ChartData(DateTime date_, double xValue_, double yValue_, double zValue_, double speed_)
        {
            this.Date = date_;
            this.XValue = xValue_;
            this.YValue = yValue_;
            this.ZValue = zValue_;
            this.VectorValue = GetVector(xValue_, yValue_, zValue_);
            this.VectorAngle = GetAngle(yValue_, xValue_);
            this.Speed = speed_;
            this.GyroX = 0;
            this.GyroY = 0;
            this.GyroZ = 0;
            this.InfoSpeed = 0;
            this.InfoBrake = 0;
            this.InfoBack = 0;
            this.InfoBlinkerLeft = 0;
            this.InfoBlinkerRight = 0;
        }

        /// <summary>
        /// 時間
        /// </summary>
        public DateTime Date
        {
            get
            {
                // Reads MainForm.Instance, so the conversion needs the main form to exist.
                return MainForm.Instance.UnixEpoch.AddMilliseconds(TimeValue);
            }
            set
            {
                // The cast truncates fractional milliseconds toward zero, so sub-millisecond
                // precision is lost.
                TimeValue = (long)(value - MainForm.Instance.UnixEpoch).TotalMilliseconds;
            }
        }

        /// <summary>
        /// The stored form of the time; Date is computed from it on each access.
        /// </summary>
        public long TimeValue { get; set; }

        /// <summary>
        /// X値
        /// </summary>
        public double XValue { get; set; }

        /// <summary>
        /// Y値
        /// </summary>
        public double YValue { get; set; }

        /// <summary>
        /// Z値
        /// </summary>
        public double ZValue { get; set; }

        /// <summary>
        /// The length of the X and Y pair only, from GetVector.
        /// </summary>
        public double VectorValue { get; set; }

        /// <summary>
        /// Angle in radians within [0, 2π) from GetAngle, or 0 when it cannot be computed.
        /// </summary>
        public double VectorAngle { get; set; }
        /// <summary>
        /// 速度
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// No constructor sets this, so it stays false unless a caller assigns it.
        /// </summary>
        public bool SpeedValid { get; set; }

        public double GyroX { get; set; }
        public double GyroY { get; set; }
        public double GyroZ { get; set; }

        public int InfoSpeed { get; set; }
        public int InfoBrake { get; set; }
        public int InfoBack { get; set; }
        public int InfoBlinkerLeft { get; set; }
        public int InfoBlinkerRight { get; set; }

        /// <summary>
        /// ベクトルを出す
        /// </summary>
        public double GetVector(double gx_, double gy_, double gz_)
        {
            //現在は2次元で計算して、3次元は左右の表示をよくするのに使っているため
            //ベクトルは2次元で計算しています。
            double vector_ = Math.Sqrt(Math.Pow(gx_, 2) + Math.Pow(gy_, 2));

            // A NaN result is reported as 0.
            if (!double.IsNaN(vector_)) return vector_;
            return 0;
        }

        /// <summary>
        /// ラジアンを出す
        /// </summary>
        public double GetAngle(double gx_, double gy_)
        {
            // Starts from the reference angle in [0, π/2]; a zero gx_ with a nonzero gy_ gives
            // atan(∞) = π/2.
            double angle_ = Math.Atan(Math.Abs(gy_ / gx_));

            #region 4パターンの角度の計算
            if (gx_ >= 0)
            {
                if (gy_ >= 0)
                {
                    // tanθ = gy / gx

                    // 右下方向の加速度
                }
                else
                {
                    // Fourth quadrant: gx_ = 1 and gy_ = −1 give 2π − π/4 = 7π/4.
                    angle_ = (2 * Math.PI) - angle_;
                    // 右上方向の加速度
                    // 2πー tanθ = gy / gx
                }
            }
            else
            {
                if (gy_ >= 0)
                {
                    // Second quadrant: gx_ = −1 and gy_ = 1 give π − π/4 = 3π/4.
                    angle_ = Math.PI - angle_;
                    // 左下方向の加速度
                    // π－ tanθ = gy / gx
                }
                else
                {
                    // Third quadrant: gx_ = −1 and gy_ = −1 give π + π/4 = 5π/4.
                    angle_ = Math.PI + angle_;
                    // 左上方向の加速度
                    // π＋ tanθ = gy / gx
                }
            }
            #endregion

            // When both inputs are zero, 0/0 is NaN and the angle falls back to 0.
            if (!double.IsNaN(angle_) && !double.IsInfinity(angle_)) return angle_;

            return 0;
        }
    }

    /// <summary>
    /// CEDファイルデータ記録クラス
    /// </summary>
    public class ChartDataSet : IDisposable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChartDataSet()
        {
            // Path stays null until a caller assigns it.
            this.Datas = new List<ChartData>();

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChartDataSet(string path_, List<ChartData> datas_)
        {
            // Copies the references into a new list, so later adds or removes on datas_ do not
            // affect this set; the ChartData objects themselves are shared.
            this.Path = path_;
            this.Datas = new List<ChartData>();
            this.Datas.AddRange(datas_);
        }

        /// <summary>
        /// 加速度・速度データ
        /// </summary>
        public List<ChartData> Datas { get; set; }

        /// <summary>
        /// 加速度・速度情報記録時のファイルパス
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 記録加速度・速度データ追加
        /// </summary>
        /// <param name="data">追加データ</param>
        public void Add(ChartData data)
        {
            this.Datas.Add(data);
        }

        public void AddRange(List<ChartData> datas_)
        {
            this.Datas.AddRange(datas_);
        }

        /// <summary>
        /// ChartDataSetのクリア
        /// </summary>
        public void Clear()
        {
            // Empties the list but keeps the same list instance.
            this.Datas.Clear();
            this.Path = null;
        }

        /// <summary>
        /// Does the same as Clear, so the set stays usable after disposal.
        /// </summary>
        public void Dispose()
        {
            this.Datas.Clear();
            this.Path = null;
        }
    }
}
