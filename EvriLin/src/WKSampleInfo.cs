/*
 * A value-type record of four strings: sample name, sample position, method and data file, copied
 * on assignment.
 */
using System;

namespace EvriLin
{
    public struct WKSampleInfo
    {
        public String sampleName, samplePosition, method, dataFile;
    }
}
