using System;
using System.Collections.Generic;

namespace EvriLin
{
    /// <summary>
    /// Worklist half of the bridge: the post-run worklist and the hand-over of samples to the
    /// worklist data manager.
    /// </summary>
    public partial class AgtEnginesBridger
    {
        /// <summary>
        /// Builds the post-run worklist: one sample that acquires with the optimized method
        /// &lt;study&gt;\system\methods\Optimized.m into &lt;study&gt;\Optimized.d at the start
        /// position, and saves it to &lt;study&gt;\system\&lt;sWkName&gt;. A plate name containing
        /// "P" gives "&lt;plate&gt;-&lt;start&gt;", anything else "Vial &lt;start&gt;"; with one sample
        /// bSampPos gives the same position either way.
        /// </summary>
        public void BuildPostWorklist(string userStudyDir, string sWkName,
            string sPlate1Name, string sPlate1StartWith, bool bSampPos)
        {
            try
            {
                studyDir = userStudyDir;
                postWorklistName = sWkName;

                string methodFoder = System.IO.Path.Combine(studyDir, "system\\methods");

                WKSampleInfo sampleInfo;
                sampleInfo.method = System.IO.Path.Combine(methodFoder, postMethod);
                sampleInfo.dataFile = System.IO.Path.Combine(studyDir, postMethod.Replace(".m", ".d"));
                sampleInfo.sampleName = System.IO.Path.GetFileNameWithoutExtension(postMethod);

                if (sPlate1Name.Contains("P"))
                {
                    //plate mode
                    sampleInfo.samplePosition = sPlate1Name + "-" + sPlate1StartWith;
                }
                else
                {
                    //vial mode
                    sampleInfo.samplePosition = "Vial " + sPlate1StartWith;
                }

                this.wkSampleList.Clear();
                this.wkSampleList.Add(sampleInfo);

                AddSmaplesInWDM(this.wkSampleList, m_WDM, postWorklistName);
                string tempworklistPath = System.IO.Path.Combine(studyDir, "system");
                ((AGTPICWORKLISTLib.IAgtPicWklDataManager)m_WDM).SaveWorklist(System.IO.Path.Combine(tempworklistPath, postWorklistName));
            }
            catch (Exception ex)
            {
                throw new Exception("BuildPostWorklist: " + ex.Message);
            }
        }

        #region Private functions

        /// <summary>
        /// Starts the data manager's worklist anew from the worklist template, then adds one job
        /// per sample: method, data file, position and name over the defaults of
        /// InitializeSampleInfo. Returns false for an empty list.
        /// </summary>
        private bool AddSmaplesInWDM(List<WKSampleInfo> wkinfolist, AGTPICWORKLISTLib.AgtPicWklDataManager wdm, string worklistName)
        {
            try
            {
                //Drops the samples of the previous worklist.
                SetWorklistUI();

                foreach (WKSampleInfo sample in wkinfolist)
                {
                    AGTPICWORKLISTLib.SWkl_SampleInfo sampleInfo = new AGTPICWORKLISTLib.SWkl_SampleInfo();
                    InitializeSampleInfo(ref sampleInfo);

                    sampleInfo.m_bstrAcqMethod = sample.method;
                    sampleInfo.m_bstrDataFileName = sample.dataFile;
                    sampleInfo.m_bstrSamplePosition = sample.samplePosition;
                    sampleInfo.m_bstrSampleName = sample.sampleName;

                    ((AGTPICWORKLISTLib.IAgtPicWklDataManager)wdm).AddJob(ref sampleInfo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("AddSmaplesInWDM " + worklistName + ": " + ex.Message);
            }

            return wkinfolist.Count > 0;
        }

        #endregion
    }
}
