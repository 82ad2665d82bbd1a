// Stand-in for the QQQ shared COM type library AGTQQQSHAREDTYPESLib (the instrument's shared
// types): only the range struct and the two enums the optimizer code uses.
namespace AGTQQQSHAREDTYPESLib
{
    /// <summary>
    /// A settable range of an instrument parameter: lowest value, highest value and the smallest step.
    /// </summary>
    public struct SteppedRange
    {
        /// <summary>Lowest value of the range.</summary>
        public double low;

        /// <summary>Highest value of the range.</summary>
        public double high;

        /// <summary>Smallest step between two settings.</summary>
        public float step;
    }

    /// <summary>
    /// Instrument parameters whose ranges can be asked for.
    /// </summary>
    public enum MSParameterType
    {
        FragmentorCoarse,
        CellAccelV,
        DeltaEMCV,
        CollisionEnergy
    }

    /// <summary>
    /// Ion source types of the instrument.
    /// </summary>
    public enum MSSourceType
    {
        ESI,
        APCI,
        APPI,
        Multimode
    }
}
