// Stand-in for the AgtVoyWklsEngLib COM interop library (the worklist engine). It hands out its
// one worklist data manager.
namespace AgtVoyWklsEngLib
{
    /// <summary>
    /// The worklist engine interface.
    /// </summary>
    public interface IAgtVoyWklsEng
    {
        object GetWorklistDataManager();
    }

    /// <summary>
    /// Owns the worklist data manager.
    /// </summary>
    public class AgtVoyWklsEng : IAgtVoyWklsEng
    {
        private AGTPICWORKLISTLib.AgtPicWklDataManager m_dataManager = new AGTPICWORKLISTLib.AgtPicWklDataManager();

        /// <summary>
        /// The engine's worklist data manager.
        /// </summary>
        public object GetWorklistDataManager()
        {
            return m_dataManager;
        }
    }
}
