// Stand-in for the AgtStudyEngLib COM interop library (the study engine). It keeps the study queue
// of this process: studies added, their order and the queue status.
using System;
using System.Collections.Generic;
using System.IO;

namespace AgtStudyEngLib
{
    /// <summary>
    /// State of the study queue.
    /// </summary>
    public enum EnumQueueStatus
    {
        eQueueIdle = 0,
        eQueueRunning = 1,
        eQueueFailed = 2
    }

    /// <summary>
    /// What a queue start runs.
    /// </summary>
    public enum EnumQueueStartType
    {
        eStudyQueue = 0,
        eSelectedStudies = 1
    }

    /// <summary>
    /// The study engine interface.
    /// </summary>
    public interface IAgtStudyEng
    {
        void AddStudy(string bstrStudyPath);
        void GetStudyQueue(ref Array selectedStudies, ref Array queuedStudies);
        EnumQueueStatus QueueStatus { get; }
        void StartStudyQueue(EnumQueueStartType startType);
    }

    /// <summary>
    /// Queue of study folders.
    /// </summary>
    public class AgtStudyEng : IAgtStudyEng
    {
        #region Fields

        private List<string> m_queue = new List<string>();
        private List<string> m_selected = new List<string>();
        private EnumQueueStatus m_status = EnumQueueStatus.eQueueIdle;

        #endregion

        #region IAgtStudyEng

        /// <summary>
        /// Appends an existing study folder to the queue and selects it for the next run.
        /// </summary>
        public void AddStudy(string bstrStudyPath)
        {
            if (!Directory.Exists(bstrStudyPath))
            {
                throw new DirectoryNotFoundException("Study not found: " + bstrStudyPath);
            }
            m_queue.Add(bstrStudyPath);
            m_selected.Add(bstrStudyPath);
        }

        /// <summary>
        /// The selected studies and the whole queue, as string arrays.
        /// </summary>
        public void GetStudyQueue(ref Array selectedStudies, ref Array queuedStudies)
        {
            selectedStudies = m_selected.ToArray();
            queuedStudies = m_queue.ToArray();
        }

        /// <summary>
        /// Idle until a start; running while studies were handed to the run.
        /// </summary>
        public EnumQueueStatus QueueStatus
        {
            get { return m_status; }
        }

        /// <summary>
        /// Starts the queue: the whole queue, or only the selected studies, leave the selection.
        /// An empty run fails.
        /// </summary>
        public void StartStudyQueue(EnumQueueStartType startType)
        {
            int count = (startType == EnumQueueStartType.eStudyQueue) ? m_queue.Count : m_selected.Count;
            m_selected.Clear();
            m_status = (count > 0) ? EnumQueueStatus.eQueueRunning : EnumQueueStatus.eQueueFailed;
        }

        #endregion
    }
}
