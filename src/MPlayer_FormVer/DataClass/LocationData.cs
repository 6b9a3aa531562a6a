/*
 * Holds one position sample: time, longitude and latitude with a validity flag, heading, speed,
 * satellite count, DOP and an event label.
 */
using System;

namespace MPlayer_FormVer.DataClass
{
    public class LocationData
    {


        /// <summary>
        /// All properties keep their type defaults: zero numbers, false flags and a null Event.
        /// </summary>
        public LocationData()
        {
        }

        /// <summary>
        /// xPosition_ goes to Lon and yPosition_ to Lat; omitted arguments give a valid position
        /// and heading, 99 satellites and DOP 0. SpeedValid is not set here and stays false.
        /// </summary>
        public LocationData(DateTime time_, double xPosition_, double yPosition_,string event_, double dir_ = 0d, double speed_=0d, bool isLonLatValid_ = true, bool isDirValid_ = true,int satCount_ = 99 ,double dop_ = 0d)
        {
            DateTime = time_;
            Lon = xPosition_;
            Lat = yPosition_;
            Event = event_;
            Dir = dir_;
            Speed = speed_;
            LonLatValid = isLonLatValid_;
            DirValid = isDirValid_;
            SatCount = satCount_;
            DOP = dop_;
        }

        public DateTime DateTime
        {
            get;
            set;
        }

        public double Lon
        {
            get;
            set;
        }

        public double Lat
        {
            get;
            set;
        }

        public int SatCount
        {
            get;
            set;
        }

        public double DOP
        {
            get;
            set;
        }

        public bool LonLatValid
        {
            get;
            set;
        }

        public string Event
        {
            get;
            set;
        }

        public double Dir
        {
            get;
            set;
        }

        public bool DirValid
        {
            get;
            set;
        }

        public double Speed
        {
            get;
            set;
        }

        public bool SpeedValid
        {
            get;
            set;
        }


    }
}
