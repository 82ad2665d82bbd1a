/*
 * Schedules dynamic MRM transitions into time-sliced lookup tables and estimates dwell and cycle
 * times for them. AddMRM stores each transition as a whole-second interval. GenerateDynamicMRM
 * sorts them by time, steps from boundary to boundary with _findStop, and has _createLookupTable
 * copy every overlapping transition, clipped, into each interval. Each table is sorted by polarity
 * and mass. Its size, and with a constant cycle time its per-transition dwell, go into MinMaxValue
 * trackers, and the settling time between neighbours comes from QQQMADLY.Calculate. The
 * constructor loads the settling coefficients before any schedule is built.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace EvriLin
{
    internal class DMRMTransition
    {
        public long timesegID = 0;
        public long scansegID = 0;
        public long lookupTableID = 0;	// which lookup table this belongs to
        public string compoundName;
        public double precursorIon = 0;
        public double productIon = 0;
        public long timeStart;
        public long timeStop;
        public string polarity;
        public double dwell = 0;

        public DMRMTransition()
        {
        }

        /// <summary>
        /// Field-by-field copy. _createLookupTable clips times and sets lookupTableID on the copy,
        /// which leaves the original transition unchanged.
        /// </summary>
        public DMRMTransition(DMRMTransition dmrmt)
        {
            timesegID = dmrmt.timesegID;
            scansegID = dmrmt.scansegID;
            lookupTableID = dmrmt.lookupTableID;
            compoundName = dmrmt.compoundName;
            precursorIon = dmrmt.precursorIon;
            productIon = dmrmt.productIon;
            timeStart = dmrmt.timeStart;
            timeStop = dmrmt.timeStop;
            polarity = dmrmt.polarity;
            dwell = dmrmt.dwell;
        }

        /// <summary>
        /// Orders ascending by start, then stop, then time segment, then scan segment.
        /// </summary>
        public static int CompareByTime(DMRMTransition x, DMRMTransition y)
        {
            if (x.timeStart == y.timeStart)
                if (x.timeStop == y.timeStop)
                    if (x.timesegID == y.timesegID)
                        return (int)(x.scansegID - y.scansegID);
                    else
                        return (int)(x.timesegID - y.timesegID);
                else
                    return (int)(x.timeStop - y.timeStop);
            else
                return (int)(x.timeStart - y.timeStart);
        }

        /// <summary>
        /// Orders descending: differing polarities compare in reverse string order, then higher
        /// precursor first, then higher product first. Masses closer than double.Epsilon count as
        /// equal. This sequence is the one whose neighbouring pairs _calcTotalSettlingTime sums.
        /// </summary>
        public static int CompareByMass(DMRMTransition x, DMRMTransition y)
        {
            if (x.polarity == y.polarity)
            {
                if (Math.Abs(x.precursorIon - y.precursorIon) < double.Epsilon)
                {
                    if (Math.Abs(x.productIon - y.productIon) < double.Epsilon)
                        return 0;
                    else
                        return (y.productIon - x.productIon > 0) ? 1 : -1;
                }
                else
                    return (y.precursorIon - x.precursorIon > 0) ? 1 : -1;

            }
            else
                return y.polarity.CompareTo(x.polarity);

        }
    }

    /// <summary>
    /// Tracks the extremes seen so far: each setter only widens the range, and Set feeds one value
    /// to both. A fresh instance reports Min = Double.MaxValue and Max = Double.MinValue until the
    /// first Set, which is what MinDwell and MaxDwell return when no dwell was recorded.
    /// </summary>
    internal class MinMaxValue
    {
        private double _min = Double.MaxValue;
        private double _max = Double.MinValue;

        public double Min
        {
            get { return _min; }
            set	{ if(value<_min)	_min = value; }
        }
        public double Max
        {
            get { return _max; }
            set { if (value > _max) _max = value; }
        }

        public void Set(double v) { Min = v; Max = v; }


        public MinMaxValue() { }
        /// <summary>
        /// Sets the bounds directly, bypassing the widen-only setters.
        /// </summary>
        public MinMaxValue(double min, double max) { _min = min; _max = max; }

    }

    internal class DMRMScheduler : IDMRMScheduler
    {
        public const int MAX_CONCURRENT_MRMS = 200;	// QQQ HW scan segment limit
        /// <summary>
        /// Upper limit in seconds. _findStop ends at any boundary at or beyond it, and AddMRM
        /// builds its whole-run window from it.
        /// </summary>
        long _maxRunTime = 9999;	// this should be big enough

        // estimation results
        MinMaxValue _dwellTime;
        MinMaxValue _concurMRMs;

        // input 
        List<DMRMTransition> _origdmrmList;

        // report results
        List<List<DMRMTransition>> _dmrmLookupTables;
        public List<List<DMRMTransition>> DMRMLookupTables { get { return _dmrmLookupTables; } }
        public int TotalMRMs { get { return _origdmrmList.Count; } }
        public double MinDwell { get { return _dwellTime.Min; } }
        public double MaxDwell { get { return _dwellTime.Max; } }
        public int MinConcurrentMRMs { get { return (int)_concurMRMs.Min; } }
        public int MaxConcurrentMRMs { get { return (int)_concurMRMs.Max; } }

        // user input
        long _dynamicMRMTolerance = 1;
        public long DMRMTolerance	// user input
        {
            get { return _dynamicMRMTolerance; }
            set { _dynamicMRMTolerance = value; }
        }

        double _minAllowsDwellTime = 2;
        double _maxAllowsDwellTime = 5000;
        bool _isConstantCycleTime = true;
        double _cycleTime = 500;	// milliseconds, no falsh when < 400
        double _polaritySwitchingTime=40;
        bool _isDwellTimeCheck = true;


        public bool IsConstantCycleTime { get { return _isConstantCycleTime; } set { _isConstantCycleTime = value; } }
        public double MinAllowsDwellTime { get { return _minAllowsDwellTime; } set { _minAllowsDwellTime = value; } }
        public double MaxAllowsDwellTime { get { return _maxAllowsDwellTime; } set { _maxAllowsDwellTime = value; } }
        public double CycleTime
        {
            get { return _cycleTime; }
            set
            {
                _cycleTime = value;
                // Derives the boundary tolerance in whole seconds by rounding the cycle time, with
                // a floor of 1. 500 gives (long)(0.5 + 0.5) = 1, 2600 gives (long)3.1 = 3, and 300
                // gives 0, raised to 1.
                DMRMTolerance = (long)(_cycleTime / 1000.0 + 0.5);
                if (DMRMTolerance < 1)
                    DMRMTolerance = 1;
            }

        }

        public double PolaritySwitchingTime
        {
            get
            {
                return _polaritySwitchingTime;
            }
            set
            {
                _polaritySwitchingTime = value;
            }
        }
        
        public DMRMScheduler()
        {
            _origdmrmList = new List<DMRMTransition>();
            _dmrmLookupTables = new List<List<DMRMTransition>>();

            // Loads coefficients into QQQMADLY's static state; without this, Calculate uses its
            // built-in defaults.
            QQQMADLY.Load();
        }

        public void AddMRM(long timesegID, long scansegID, string compoundName,
            double precursorIon, double productIon,
            double retTime, double window, string polarity)
        {
            retTime *= 60;
            window *= 60;

            // cover the whole run if retTime and window are both zero
            if (retTime < double.Epsilon &&
                window < double.Epsilon)
            {
                retTime = 0;
                window = (_maxRunTime - 1) * 2;
            }

            DMRMTransition dmrm = new DMRMTransition();
            dmrm.timesegID = timesegID;
            dmrm.scansegID = scansegID;
            dmrm.compoundName = compoundName;
            dmrm.precursorIon = precursorIon;
            dmrm.productIon = productIon;
            // Inputs were scaled by 60 into seconds, and the window is centred on retTime. The
            // start is truncated and the stop rounded: retTime 1.5 with window 0.25 gives 90 ± 7.5
            // s, so start (long)82.5 = 82 and stop (long)98.0 = 98.
            dmrm.timeStart = (long)(retTime - window / 2.0);
            dmrm.timeStop = (long)(retTime + window / 2.0 + 0.5);
            dmrm.polarity = polarity;

            // With the whole-run default, the start of -9998 clamps to 0 and the stop stays at
            // 9998 s, just inside _maxRunTime.
            if (dmrm.timeStart < 0)
                dmrm.timeStart = 0;
            if (dmrm.timeStop < 0)
                dmrm.timeStop = 0;

            _origdmrmList.Add(dmrm);
        }

        public void RemoveAll()
        {
            _origdmrmList.Clear();
            _dmrmLookupTables.Clear();
        }

        /// <summary>
        /// Returns false and keeps any previous tables when nothing was added; otherwise it
        /// rebuilds tables and trackers from scratch. Take transitions A [0,60] and B [30,90] with
        /// tolerance 1. The boundaries are 0, 30, 60 and 90, giving tables {A} for 0-30, {A, B} for
        /// 30-60 and {B} for 60-90.
        /// </summary>
        public bool GenerateDynamicMRM()
        {
            if (_origdmrmList.Count <= 0)
                return false;

            // Re-arms the once-per-run warning in _createLookupTable.
            _isDwellTimeCheck = true;

            _dwellTime = new MinMaxValue();
            _concurMRMs = new MinMaxValue();
            _dmrmLookupTables.Clear();

            _origdmrmList.Sort(DMRMTransition.CompareByTime);

            long tableID = 1;
            long lStopTime;
            long lStartTime = _origdmrmList[0].timeStart;
            while (_findStop(lStartTime, out lStopTime))
            {
                List<DMRMTransition> dmrmlist = _createLookupTable(lStartTime, lStopTime, tableID);
                dmrmlist.Sort(DMRMTransition.CompareByMass);
                lStartTime = lStopTime;
                // The ID advances even for an empty interval, so table IDs can skip numbers.
                ++tableID;
                if (dmrmlist.Count <= 0)
                    continue;

                _dmrmLookupTables.Add(dmrmlist);
                _concurMRMs.Set(dmrmlist.Count);
                if (IsConstantCycleTime)
                {
                    _dwellTime.Set(_calculateDwellTime(dmrmlist));
                }
            }

            // Writes the field directly rather than through CycleTime, so DMRMTolerance keeps the
            // value from the last CycleTime assignment. The result is the largest count *
            // MinAllowsDwellTime + total settling over all tables. For example, 3 transitions at 2
            // with 10.5 of settling give 16.5.
            _cycleTime = 1000 * _calculateMaxCycleTime();
            return true;
        }

        /// <summary>
        /// Searches the unclipped input list and returns the first match, or null.
        /// </summary>
        public DMRMTransition GetScheduledMRM(long timeSegID, long scansegID)
        {
            return _origdmrmList.Find(delegate(DMRMTransition s)
            {
                return s.scansegID == scansegID && s.timesegID == timeSegID;
            });
        }


        /// <summary>
        /// Returns the clipped copy from each lookup table that holds the transition, in table
        /// order; the list is empty until GenerateDynamicMRM has run.
        /// </summary>
        public List<DMRMTransition> GetScheduledMRMs(long timeSegID, long scansegID)
        {
            List<DMRMTransition> matched = new List<DMRMTransition>();

            foreach (List<DMRMTransition> dmrmList in _dmrmLookupTables)
            {
                DMRMTransition found = dmrmList.Find(delegate(DMRMTransition s)
                {
                    return s.scansegID == scansegID && s.timesegID == timeSegID;
                });
                if (found != null)
                    matched.Add(found);
            }

            return matched;
        }

        /// <summary>
        /// A transition joins when it starts inside [start, stop), ends inside (start, stop], or
        /// spans the whole interval, and its copy takes the interval bounds. One that only touches
        /// a bound, such as one ending exactly at lStartTime, is left out.
        /// </summary>
        private List<DMRMTransition> _createLookupTable(long lStartTime, long lStopTime, long ID)
        {
            List<DMRMTransition> dmrmlist = new List<DMRMTransition>();
            foreach (DMRMTransition dmrmt in _origdmrmList)
            {
                bool bInRange = false;
                if (dmrmt.timeStart >= lStartTime && dmrmt.timeStart < lStopTime)
                    bInRange = true;
                if (dmrmt.timeStop > lStartTime && dmrmt.timeStop <= lStopTime)
                    bInRange = true;
                if (dmrmt.timeStart <= lStartTime && dmrmt.timeStop >= lStopTime)
                    bInRange = true;

                if (bInRange)
                {
                    DMRMTransition dmrm = new DMRMTransition(dmrmt);
                    dmrm.timeStart = lStartTime;
                    dmrm.timeStop = lStopTime;
                    dmrm.lookupTableID = ID;
                    dmrmlist.Add(dmrm);
                }
            }

            if (IsConstantCycleTime && dmrmlist.Count > 0)
            {
                // Warns at most once per GenerateDynamicMRM call when the cycle time is longer
                // than the interval.
                if (!_checkDutyCycle(dmrmlist))
                {
                    if (_isDwellTimeCheck)
                    {
                        System.Windows.Forms.MessageBox.Show(String.Format("Cycle Time is too long for transition from {0:d} to {1:d} second.", (int)lStartTime, (int)lStopTime));
                        _isDwellTimeCheck = false;
                    }
                }
            }

            return dmrmlist;
        }

        /// <summary>
        /// The next boundary is the earliest start beyond lStartTime + tolerance, or the earliest
        /// stop beyond it among transitions already started by then. Starts within the tolerance do
        /// not open a new interval, so close starts merge. Returns false when no boundary exists or
        /// the boundary reaches _maxRunTime.
        /// </summary>
        private bool _findStop(long lStartTime, out long lStopTime)
        {
            lStopTime = long.MaxValue;
            foreach (DMRMTransition dmrm in _origdmrmList)
            {
                if (dmrm.timeStart > lStartTime + _dynamicMRMTolerance)
                {	// only dmrm whose start are greater than lStartTime
                    if (dmrm.timeStart < lStopTime)
                        lStopTime = dmrm.timeStart;
                }
                else
                {
                    if (dmrm.timeStop > lStartTime + _dynamicMRMTolerance &&
                        dmrm.timeStop < lStopTime)
                        lStopTime = dmrm.timeStop;
                }
            }
            return lStopTime < long.MaxValue && lStopTime < _maxRunTime;
        }

        private double _calculateDwellTime(List<DMRMTransition> dmrmlist)
        {
            double settlingTime = _calcTotalSettlingTime(dmrmlist);
            // Cycle time left after settling is split evenly: CycleTime 500 with 10.5 of settling
            // over 3 transitions gives (500 - 10.5) / 3 ≈ 163.17 each.
            double dwell = (CycleTime - settlingTime) / dmrmlist.Count;
            for (int i = 0; i < dmrmlist.Count; ++i)
            {
                DMRMTransition dmrm = dmrmlist[i];
                dmrm.dwell = dwell;
            }
            return dwell;
        }

        /// <summary>
        /// Approximately checks if the duty cycle duration falls within the transition window
        /// </summary>
        /// <param name="dmrmlist">Transition list within any time interval</param>
        /// <returns>True, if the duty cycle duration is within the DMRM window</returns>
        private bool _checkDutyCycle(List<DMRMTransition> dmrmlist)
        {
            // Every entry was clipped to the same interval, so the first entry's span stands for
            // the table, scaled by 1000 to match CycleTime. The list must not be empty.
            if (CycleTime > 1000 * (dmrmlist[0].timeStop - dmrmlist[0].timeStart))
                return false;
            return true;
        }

        private double _calculateMaxCycleTime()
        {
            double maxCycleTime = 0;
            foreach (List<DMRMTransition> dmrmlist in _dmrmLookupTables)
            {
                double settlingTime = _calcTotalSettlingTime(dmrmlist);
                double time = (dmrmlist.Count * MinAllowsDwellTime + settlingTime) / 1000.0;
                if (maxCycleTime < time)
                    maxCycleTime = time;
            }
            return maxCycleTime;
        }

        /// <summary>
        /// Uses precursor masses as ms1 and product masses as ms2. PolaritySwitchingTime, 40 by
        /// default, is added when the pair changes polarity.
        /// </summary>
        private double _calcSettlingTime(DMRMTransition start, DMRMTransition end)
        {
            double st = QQQMADLY.Calculate(start.precursorIon, end.precursorIon,
                start.productIon, end.productIon);
            if (start.polarity != end.polarity)
                return st + PolaritySwitchingTime;
            else
                return st;
        }

        /// <summary>
        /// Returns 3.5 for any pair, the value Calculate gives under its default coefficients.
        /// </summary>
        private double _calcSettlingTimeFixed(DMRMTransition start, DMRMTransition end)
        {
            return 3.500;
        }

        /// <summary>
        /// Sums settling for each neighbouring pair in list order, plus the wrap from the last
        /// entry back to the first, because the cycle repeats. One entry gives 0, and two entries
        /// count both directions. With default coefficients and one polarity, every pair costs 3.5,
        /// so 3 transitions give 10.5.
        /// </summary>
        private double _calcTotalSettlingTime(List<DMRMTransition> dmrmlist)
        {
            if (dmrmlist.Count <= 0)
                return 0;

            double sumSettlingTime = 0;
            for (int i = 1; i < dmrmlist.Count; ++i)
            {
                sumSettlingTime += _calcSettlingTime(dmrmlist[i - 1], dmrmlist[i]);
            }

            if (dmrmlist.Count > 1)
            {
                int lastIdx = dmrmlist.Count - 1;
                sumSettlingTime += _calcSettlingTime(dmrmlist[lastIdx], dmrmlist[0]);
            }
            return sumSettlingTime;
        }

    }
}
