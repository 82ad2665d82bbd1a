/*
 * Worklist and study-manager operations of an engine bridge; each bridge call in CommandManager,
 * such as GetWorklistSamplecount, has a member of the same name here.
 */
namespace EvriLin
{
    using System.Collections.Generic;

    public interface IAgtEnginesBridger
    {
        bool BuildPreWorklist(string userStudyDir, string sWkName, string sPlate1Name, string sPlate1StartWith, string samplePrefix, bool bSampPos);
        void BuildPostWorklist(string userStudyDir, string sWkName, string sPlate1Name, string sPlate1StartWith, bool bSampPos);
        List<string> GetPlateAssignMentList();
        int GetPreWorklistSampleCount();
        /// <summary>
        /// Takes a worklist file path and returns its sample count.
        /// </summary>
        int GetWorklistSamplecount(string wkFileName);
        void Initialize();
        bool IsStudyExisted(string studyName);
        void LaunchStudyManager();
        void StartStudyRun();
        void SubmitToStudyManager(string userStudyDir, string sWkName);
    }
}
