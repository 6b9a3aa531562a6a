/*
 * Defines one ADAS sample as fifteen nested warning records plus a combined Condition on the
 * containing ADASData. Each record holds a two- or three-state Condition, a Date and an Index, and
 * FCW also holds distance and time-to-crash values. The records' default constructors set NONE,
 * index 0 and a fixed 1900 date parsed through StrParse.ToDateTime. ADASData either builds all
 * fifteen defaults with a combined NONE, or takes fifteen ready records and sets its combined
 * Condition to WARN when any of them is not NONE. That combined value is computed only in that
 * constructor, and later property sets leave it unchanged.
 */
using System;
using System.Windows.Forms;

namespace MPlayer_FormVer.DataClass
{
    // ADAS一括データクラス
    public class ADASData
    {
        #region 構成係
        // 発進遅延
        public class SDW
        {
            /// <summary>
            /// Two states with NONE = 0 and WARN = 1. The full ADASData constructor treats anything
            /// other than NONE as a warning, so a value cast from any other integer would also
            /// count as one.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            /// <summary>
            /// Gives an empty start-delay record: no warning, index 0 and the fixed 1900 date. The
            /// index constructor uses the same date, so records built by either constructor share
            /// it.
            /// </summary>
            public SDW()
            {
                Condition = CONDITION.NONE;
                // The date is parsed from the string with StrParse.ToDateTime on every
                // construction rather than taken from a shared constant, so the result depends on
                // how that helper reads the string.
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            /// <summary>
            /// Date-keyed form: Index stays 0, so code that reads only Index cannot tell this
            /// record from one built with index 0.
            /// </summary>
            public SDW( CONDITION condition_, DateTime date_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            /// <summary>
            /// Index-keyed form: Date stays at the fixed 1900 value. Each constructed record
            /// therefore carries either a caller-given date or a caller-given index, never both,
            /// though the setters can still fill in the other later.
            /// </summary>
            public SDW( CONDITION condition_, int index_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // 車線逸脱
        public class LDW
        {
            /// <summary>
            /// Unlike the other nested enums, NONE is -1, so LEFT is 0 and RIGHT is 1. Both
            /// default(CONDITION) and an integer 0 cast to this type mean LEFT, not NONE.
            /// </summary>
            public enum CONDITION
            {
                NONE = -1,
                LEFT,
                RIGHT
            }

            public LDW()
            {
                // Setting NONE explicitly matters here: without it the auto-property would start
                // at 0, which is LEFT, and the full ADASData constructor would then report WARN
                // for an untouched record.
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            /// <summary>
            /// Either LEFT or RIGHT passed here makes the combined ADASData condition WARN; only
            /// NONE leaves it unraised.
            /// </summary>
            public LDW( CONDITION condition_, DateTime date_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public LDW( CONDITION condition_, int index_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // 前方衝突
        public class FCW
        {
            /// <summary>
            /// Front-collision warning state. The combined ADASData check looks only at this
            /// Condition, not at Distance or TimeToCrash.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public FCW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
                // Distance and TimeToCrash both start at 99.99 here. The other two constructors
                // take them from the caller with no range check, so negative or zero values pass
                // through as given.
                Distance = 99.99;
                TimeToCrash = 99.99;
            }

            public FCW( CONDITION condition_, DateTime date_, double distance_, double timeToCrash_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
                Distance = distance_;
                TimeToCrash = timeToCrash_;
            }

            /// <summary>
            /// Index-keyed form with measurements: Date stays at the fixed 1900 value, while Index,
            /// Distance and TimeToCrash come from the caller.
            /// </summary>
            public FCW( CONDITION condition_, int index_, double distance_, double timeToCrash_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
                Distance = distance_;
                TimeToCrash = timeToCrash_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
            public double Distance { get; set; }
            public double TimeToCrash { get; set; }
        }

        // 一定時間継続
        public class LRW
        {
            /// <summary>
            /// Long-running warning state with NONE = 0 and WARN = 1. The record's layout and
            /// constructors match SDW exactly.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public LRW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public LRW( CONDITION condition_, DateTime date_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public LRW(CONDITION condition_, int index_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // ふらつき
        public class WW
        {
            /// <summary>
            /// Wobble warning state. Any value other than NONE here is enough on its own to make
            /// the combined ADASData condition WARN.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public WW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public WW( CONDITION condition_, DateTime date_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public WW(CONDITION condition_, int index_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // 急加速
        public class RAW
        {
            /// <summary>
            /// Rapid-acceleration state. Its constructors follow the same date-or-index split as
            /// SDW, with the other member of the pair left at 0 or at the 1900 date.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public RAW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public RAW(CONDITION condition_, DateTime date_)
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public RAW(CONDITION condition_, int index_)
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // 急減速
        public class RDW
        {
            /// <summary>
            /// Rapid-deceleration state, kept as its own enum type, so ADASData compares it against
            /// RDW.CONDITION.NONE rather than against a shared value.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public RDW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public RDW(CONDITION condition_, DateTime date_)
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public RDW(CONDITION condition_, int index_)
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // 逆走
        public class RRW
        {
            /// <summary>
            /// Reverse-running state. NONE and WARN have the same integer values as the top-level
            /// ADASData.CONDITION, but the types differ, so converting between them needs an
            /// explicit cast.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public RRW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public RRW(CONDITION condition_, DateTime date_)
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public RRW(CONDITION condition_, int index_)
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // 標識無視
        public class VOSW
        {
            /// <summary>
            /// Sign-violation state, held by the violationOfSigns field and exposed through
            /// ViolationOfSigns.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public VOSW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public VOSW(CONDITION condition_, DateTime date_)
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public VOSW(CONDITION condition_, int index_)
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // 歩行者衝突
        public class PCW
        {
            /// <summary>
            /// Pedestrian-collision state. Unlike FCW, this record carries no distance or time
            /// values, only Condition, Date and Index.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public PCW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public PCW( CONDITION condition_, DateTime date_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public PCW(CONDITION condition_, int index_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // 急ハンドル（左）
        public class AHLW
        {
            /// <summary>
            /// Left abrupt-steering state. Left and right are separate records with separate WARN
            /// flags, so one sample can report both directions at once, unlike LDW, whose single
            /// enum holds either LEFT or RIGHT.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public AHLW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public AHLW( CONDITION condition_, DateTime date_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public AHLW(CONDITION condition_, int index_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // 急ハンドル（右）
        public class AHRW
        {
            /// <summary>
            /// Right abrupt-steering state, checked by ADASData independently of AHLW.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public AHRW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public AHRW( CONDITION condition_, DateTime date_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public AHRW(CONDITION condition_, int index_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // 居眠り検知
        public class DRDW
        {
            /// <summary>
            /// Drowsiness state. This record and the next two come after the other twelve in the
            /// ADASData constructors and count toward the combined WARN in the same way.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public DRDW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public DRDW( CONDITION condition_, DateTime date_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public DRDW(CONDITION condition_, int index_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // わき見検知
        public class DIDW
        {
            /// <summary>
            /// Distraction state, with two values only and no level beyond WARN.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public DIDW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public DIDW( CONDITION condition_, DateTime date_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public DIDW(CONDITION condition_, int index_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }

        // スマホ使用検知
        public class ODPW
        {
            /// <summary>
            /// Phone-use state, the last of the fifteen records checked when ADASData combines
            /// conditions.
            /// </summary>
            public enum CONDITION
            {
                NONE,
                WARN
            }

            public ODPW()
            {
                Condition = CONDITION.NONE;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = 0;
            }

            public ODPW( CONDITION condition_, DateTime date_ )
            {
                Condition = condition_;
                Date = date_;
                Index = 0;
            }

            public ODPW(CONDITION condition_, int index_ )
            {
                Condition = condition_;
                Date = StrParse.ToDateTime("1900/1/1 0:0:0");
                Index = index_;
            }

            public CONDITION Condition { get; set; }
            public DateTime Date { get; set; }
            public int Index { get; set; }
        }
        #endregion

        /// <summary>
        /// Combined state for the whole sample. NONE = 0 is also the default value, which the full
        /// constructor relies on before it raises WARN.
        /// </summary>
        public enum CONDITION
        {
            NONE,
            WARN
        }

        /// <summary>
        /// Builds a fresh record for every slot so that no property starts null, and leaves the
        /// combined Condition at NONE.
        /// </summary>
        public ADASData()
        {
            this.startDelay = new SDW();
            this.laneDepart = new LDW();
            this.frontCrash = new FCW();
            this.longRunning = new LRW();
            this.wobble = new WW();
            this.rapidAcceleration = new RAW();
            this.rapidDeceleration = new RDW();
            this.reverseRun = new RRW();
            this.violationOfSigns = new VOSW();
            this.pedestrianCrash = new PCW();
            this.abruptHandleLeft = new AHLW();
            this.abruptHandleRight = new AHRW();
            // Extra
            this.drowsinessDetection = new DRDW();
            this.distractionDetection = new DIDW();
            this.objectDetectionPhone = new ODPW();

            // Explicit here, although 0 is already NONE; it keeps this constructor's result in
            // line with the defaults of its records.
            this.Condition = CONDITION.NONE;
        }

        /// <summary>
        /// Stores the fifteen records as given and derives the combined Condition from them. A null
        /// argument makes its matching check below throw a NullReferenceException. Example: if
        /// every record is NONE except laneDepart at RIGHT, the result is WARN.
        /// </summary>
        public ADASData( SDW sdw_, LDW ldw_, FCW fcw_, LRW lrw_, WW ww_, RAW raw_, RDW rdw_, RRW rrw_, VOSW vosw_, PCW pcw_, AHLW ahlw_, AHRW ahrw_, DRDW drdw_, DIDW didw_, ODPW odpw_ )
        {
            // References are kept, not copied. A caller that later changes one of these records
            // changes it inside this sample too, and the combined Condition is not recomputed.
            this.startDelay = sdw_;
            this.laneDepart = ldw_;
            this.frontCrash = fcw_;
            this.longRunning = lrw_;
            this.wobble = ww_;
            this.rapidAcceleration = raw_;
            this.rapidDeceleration = rdw_;
            this.reverseRun = rrw_;
            this.violationOfSigns = vosw_;
            this.pedestrianCrash = pcw_;
            this.abruptHandleLeft = ahlw_;
            this.abruptHandleRight = ahrw_;
            this.drowsinessDetection = drdw_;
            this.distractionDetection = didw_;
            this.objectDetectionPhone = odpw_;

            // Condition has not been set yet, so it holds its default NONE. Each check can only
            // raise it to WARN, so the order of the fifteen checks does not change the result; the
            // combined value is an OR of all of them.
            if ( this.startDelay.Condition != SDW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            if ( this.laneDepart.Condition != LDW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            if ( this.frontCrash.Condition != FCW.CONDITION.NONE )
            {
                // Only the FCW Condition counts here. A record with WARN but large Distance and
                // TimeToCrash still raises WARN, and one with NONE and small values does not.
                this.Condition = CONDITION.WARN;
            }
            if ( this.longRunning.Condition != LRW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            if ( this.wobble.Condition != WW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            if ( this.rapidAcceleration.Condition != RAW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            if ( this.rapidDeceleration.Condition != RDW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            if ( this.reverseRun.Condition != RRW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            if ( this.violationOfSigns.Condition != VOSW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            if ( this.pedestrianCrash.Condition != PCW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            if ( this.abruptHandleLeft.Condition != AHLW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            if ( this.abruptHandleRight.Condition != AHRW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            // Extra
            if ( this.drowsinessDetection.Condition != DRDW.CONDITION.NONE )
            {
                // Drowsiness, distraction and phone use raise the combined state just as the
                // twelve checks above do.
                this.Condition = CONDITION.WARN;
            }
            if ( this.distractionDetection.Condition != DIDW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
            // Last check: if all fifteen records were NONE, Condition leaves the constructor as
            // NONE.
            if ( this.objectDetectionPhone.Condition != ODPW.CONDITION.NONE )
            {
                this.Condition = CONDITION.WARN;
            }
        }

        /// <summary>
        /// Settable directly and not linked to the records, so replacing a record or changing its
        /// Condition afterwards does not update this value.
        /// </summary>
        public CONDITION Condition { get; set; }
        /// <summary>
        /// Each property reads or replaces the backing field below. A setter accepts null, which
        /// the default constructor otherwise avoids.
        /// </summary>
        public SDW StartDelay { get { return this.startDelay; } set { this.startDelay = value; } }
        public LDW LaneDepart { get { return this.laneDepart; } set { this.laneDepart = value; } }
        public FCW FrontCrash { get { return this.frontCrash; } set { this.frontCrash = value; } }
        public LRW LongRunning { get { return this.longRunning; } set { this.longRunning = value; } }
        public WW Wobble { get { return this.wobble; } set { this.wobble = value; } }
        public RAW RapidAcceleration { get { return this.rapidAcceleration; } set { this.rapidAcceleration = value; } }
        public RDW RapidDeceleration { get { return this.rapidDeceleration; } set { this.rapidDeceleration = value; } }
        public RRW ReverseRun { get { return this.reverseRun; } set { this.reverseRun = value; } }
        public VOSW ViolationOfSigns { get { return this.violationOfSigns; } set { this.violationOfSigns = value; } }
        public PCW PedestrianCrash { get { return this.pedestrianCrash; } set { this.pedestrianCrash = value; } }
        public AHLW AbruptHandleLeft { get { return this.abruptHandleLeft; } set { this.abruptHandleLeft = value; } }
        public AHRW AbruptHandleRight { get { return this.abruptHandleRight; } set { this.abruptHandleRight = value; } }

        public DRDW DrowsinessDetection { get { return this.drowsinessDetection; } set { this.drowsinessDetection = value; } }
        public DIDW DistractionDetection { get { return this.distractionDetection; } set { this.distractionDetection = value; } }
        public ODPW ObjectDetectionPhone { get { return this.objectDetectionPhone; } set { this.objectDetectionPhone = value; } }

        /// <summary>
        /// Backing fields for the fifteen properties; they start null and are filled by whichever
        /// constructor runs.
        /// </summary>
        SDW startDelay;
        LDW laneDepart;
        FCW frontCrash;
        LRW longRunning;
        WW wobble;
        RAW rapidAcceleration;
        RDW rapidDeceleration;
        RRW reverseRun;
        VOSW violationOfSigns;
        PCW pedestrianCrash;
        AHLW abruptHandleLeft;
        AHRW abruptHandleRight;

        DRDW drowsinessDetection;
        DIDW distractionDetection;
        ODPW objectDetectionPhone;
    }
}
