/*
 * Declares a contract for adding MRM entries, clearing them all, and generating a dynamic MRM that
 * reports success as a bool.
 */
namespace EvriLin
{
    public interface IDMRMScheduler
    {
        void AddMRM(long timesegID, long scansegID, string compoundName,
            double precursorIon, double productIon, double retTime, double window, string polarity);

        void RemoveAll();
        bool GenerateDynamicMRM();
    }
}
