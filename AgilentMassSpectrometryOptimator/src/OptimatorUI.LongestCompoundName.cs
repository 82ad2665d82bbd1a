/*
 * Returns the character length of the longest compound-name cell text among the given grid rows,
 * wrapped in entry, exception and exit tracing, and yields 0 both for an empty list and when
 * anything throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    partial class OptimatorUI : Form
    {

        #region Private Methods

        //--------------------------------------------------------------------------------
        // Function:        FindLongestCompoundNameInSelectedGridRows
        //
        // Description:     Find the longest string in the compound column of the grid.
        // 
        //--------------------------------------------------------------------------------    
        private int FindLongestCompoundNameInSelectedGridRows(List<UltraGridRow> selectedGridRows)
        {
            const string METHOD_STRING = "OptimatorUI.FindLongestCompoundNameInSelectedGridRows";

            TraceMe.Entry(TraceLevel.DUMP, METHOD_STRING);

            try
            {
                // Starting at 0 makes an empty list return 0.
                int longestString = 0;                

                // Find the longest compound name in the compound column.
                for (int i = selectedGridRows.Count - 1; i >= 0; i--)
                {
                    string compoundName = selectedGridRows[i].Cells[OPTCMPINFO_COMPOUND_NAME].Text;
                    // Visiting order does not change the maximum; for rows "Aspirin" (7) and
                    // "Caffeine" (8) the result is 8.
                    if (compoundName.Length >= longestString)
                    {
                        longestString = compoundName.Length;
                    }
                }

                return(longestString);
            }

            catch (Exception exception)
            {
                // Any exception is traced and 0 returned, so callers cannot tell a failure from an
                // empty selection.
                TraceMe.TraceException(TraceLevel.DUMP, METHOD_STRING, exception);
                return 0;
            }

            finally
            {
                // Runs after either return, so every entry trace gets a matching exit trace.
                TraceMe.Exit(TraceLevel.DUMP, METHOD_STRING);
            }
        }  
      


        #endregion

    }
}
