/*
 * Holds one recorded event (its kind, the video file path, the time, a position, and optional
 * heading and speed), plus two helpers for ordering lists of events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace MPlayer_FormVer.DataClass
{
    public class EventData
    {
        /// <summary>
        /// xpos_ becomes Lon and ypos_ becomes Lat; heading and speed are 0 when omitted.
        /// </summary>
        public EventData(string event_, string file_, DateTime date_, double xpos_, double ypos_,double dir_ =0d, double speed_ = 0d)
        {
            Event = event_;
            Path = file_;
            Date = date_;
            Lon = xpos_;
            Lat = ypos_;
            Dir = dir_;   
            Speed = speed_;
        }

        public string Event
        {
            get;
            set;
        }

        public string Path
        {
            get;
            set;
        }

        public DateTime Date
        {
            get;
            set;
        }

        public double Lat
        {
            get;
            set;
        }

        public double Lon
        {
            get;
            set;
        }

        public double Dir
        {
            get;
            set;
        }

        public double Speed
        {
            get;
            set;
        }

        public static int DateSort(EventData a, EventData b)
        {
            // Comparison for List.Sort that orders events by Date, earliest first.
            return a.Date.CompareTo(b.Date);
        }
        public static List<EventData> DataSort(List<EventData> eventData)
        {
            List<EventData> retVal = new List<EventData>();
            // Orders by file name alone, ignoring folders; OrderBy is stable, so equal names keep
            // their input order, and a new list is returned while the input list is left as it
            // was.
            retVal.AddRange(eventData.OrderBy(x => System.IO.Path.GetFileName(x.Path)));
            return retVal;
        }
    }
}
