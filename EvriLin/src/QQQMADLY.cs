/*
 * Holds settling-time coefficients for the ms1 and ms2 stages and computes the settling time of a
 * move from one transition's masses to the next. Each stage has an offset and a gain for upward
 * moves and a separate pair for downward moves. Load replaces the static defaults from the
 * hardware parameter file, so it must run before Calculate for file values to apply;
 * DMRMScheduler's constructor calls it.
 */
using System;
using System.Linq;
using System.Xml;

namespace EvriLin
{
    /// <summary>
    /// Quad Mass Dependent Locking Time Algorithm
    /// </summary>
    class QQQMADLY
    {
        class MADLY_COEFF
        {
            /// <summary>
            /// With offset 3500 and gain 0, every move of a stage costs the same 3500 before
            /// scaling, whatever its size.
            /// </summary>
            public double offset = 3500;
            public double gain = 0;
        }

        class QUAD_MADLY_COEFF
        {
            public MADLY_COEFF up = new MADLY_COEFF();
            public MADLY_COEFF down = new MADLY_COEFF();
        }

        private static QUAD_MADLY_COEFF ms1 = new QUAD_MADLY_COEFF();
        private static QUAD_MADLY_COEFF ms2 = new QUAD_MADLY_COEFF();

        public static void Load()
        {
            try
            {
                string fileName = MSEnvironment.GetHWParamFilePath();

                if (fileName.Length == 0)
                    return;

                XmlDocument hwparam = new XmlDocument();
                hwparam.XmlResolver = null;
                hwparam.Load(fileName);
                double offset = XmlHelper.GetNodeInt(hwparam,
                    "//QQQHWParams/MADLY/ms1/upwards/offset");

                // GetNodeInt gives -1 for a missing or non-integer node. So a file without a
                // usable positive ms1 upward offset, or with 0, keeps the current coefficients.
                if (offset < Double.Epsilon)
                    return;

                ms1.up.offset = XmlHelper.GetNodeInt(hwparam,
                    "//QQQHWParams/MADLY/ms1/upwards/offset");
                ms1.up.gain = XmlHelper.GetNodeInt(hwparam,
                    "//QQQHWParams/MADLY/ms1/upwards/gain");
                ms1.down.offset = XmlHelper.GetNodeInt(hwparam,
                    "//QQQHWParams/MADLY/ms1/downwards/offset");
                ms1.down.gain = XmlHelper.GetNodeInt(hwparam,
                    "//QQQHWParams/MADLY/ms1/downwards/gain");

                ms2.up.offset = XmlHelper.GetNodeInt(hwparam,
                    "//QQQHWParams/MADLY/ms2/upwards/offset");
                ms2.up.gain = XmlHelper.GetNodeInt(hwparam,
                    "//QQQHWParams/MADLY/ms2/upwards/gain");
                ms2.down.offset = XmlHelper.GetNodeInt(hwparam,
                    "//QQQHWParams/MADLY/ms2/downwards/offset");
                ms2.down.gain = XmlHelper.GetNodeInt(hwparam,
                    "//QQQHWParams/MADLY/ms2/downwards/gain");
            }
            catch
            {
                // Any load or parse failure resets all eight coefficients to the defaults, so a
                // partial update is not kept.
                ms1.up.offset = 3500;
                ms1.up.gain = 0;
                ms1.down.offset = 3500;
                ms1.down.gain = 0;

                ms2.up.offset = 3500;
                ms2.up.gain = 0;
                ms2.down.offset = 3500;
                ms2.down.gain = 0;
            }
        }
        /// <summary>
        /// A downward move uses the down coefficients with the difference negated to a positive
        /// size; an upward move uses the up coefficients. The larger stage value wins and is
        /// divided by 1000. With defaults, ms1 moving 100 to 200 and ms2 unchanged gives max(3500,
        /// 0) / 1000 = 3.5.
        /// </summary>
        public static double Calculate(double ms1From, double ms1To, double ms2From, double ms2To)
        {
            double ms1Maldy, ms2Maldy;
            double ms1Difference = ms1To - ms1From;
            double ms2Difference = ms2To - ms2From;

            if (Math.Abs(ms1Difference) < Double.Epsilon)
                ms1Maldy = 0;
            else if (ms1Difference < 0)
                ms1Maldy = ms1.down.offset - ms1.down.gain * ms1Difference;
            else
                ms1Maldy = ms1.up.offset + ms1.up.gain * ms1Difference;

            // ms2 drops to zero only when ms1 does move. If neither stage moves, ms2 takes the
            // upward branch and returns its offset, so repeating the same transition still costs
            // ms2.up.offset, 3.5 with defaults.
            if(Math.Abs(ms2Difference) < Double.Epsilon && Math.Abs(ms1Difference) > Double.Epsilon)
                ms2Maldy = 0;
            else if (ms2Difference < 0)
                ms2Maldy = ms2.down.offset - ms2.down.gain * ms2Difference;
            else
                ms2Maldy = ms2.up.offset + ms2.up.gain * ms2Difference;

            return (Math.Max(ms1Maldy, ms2Maldy) / 1000);
        }

    }
}
