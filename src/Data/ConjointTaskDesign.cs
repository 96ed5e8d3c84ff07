/*
 * Stores a conjoint design as versions keyed by version number, each version holding an ordered
 * list of tasks. A version is filled with tasks and then placed in the design, where its Version
 * value at that moment becomes its key.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.Data
{
    public class ConjointDesignVersion
    {

        private int iVersion = 0;
        public int Version
        {
            get { return iVersion; }
            set { iVersion = value; }
        }

        private List<ConjointTask> lstTasks = new List<ConjointTask>();
        public int NumTasks
        {
            get { return lstTasks.Count; }
        }
        /// <summary>
        /// Positions are zero-based; an index outside 0 to NumTasks-1 throws from the underlying
        /// list.
        /// </summary>
        public ConjointTask this[int idx]
        {
            get { return this.lstTasks[idx]; }
            set { this.lstTasks[idx] = value; }
        }
        public IEnumerable<ConjointTask> Tasks
        {
            get { return this.lstTasks; }
        }

        public void AddTask(ConjointTask task)
        {
            this.lstTasks.Add(task);
        }
        public void AddTaskRange(IEnumerable<ConjointTask> tasks)
        {
            this.lstTasks.AddRange(tasks);
        }
    }

    public class ConjointDesign
    {

        private Dictionary<int, ConjointDesignVersion> dicVersions = new Dictionary<int, ConjointDesignVersion>();
        /// <summary>
        /// Returns null for an unknown number instead of throwing; the setter stores under the
        /// given number even if it differs from the version's own Version value.
        /// </summary>
        public ConjointDesignVersion this[int ver]
        {
            get
            {
                if (this.dicVersions.ContainsKey(ver))
                    return this.dicVersions[ver];
                return null;
            }
            set { this.dicVersions[ver] = value; }
        }
        public IEnumerable<ConjointDesignVersion> Versions
        {
            get { return this.dicVersions.Values; }
        }
        public void AddVersion(ConjointDesignVersion ver)
        {
            // A version whose number is already present replaces the earlier one.
            this.dicVersions[ver.Version] = ver;
        }
    }
}
