using System.Data;

namespace RMSLib.AppData
{
    /// <summary>
    /// Holds the static lists. The application adds their tables ("checklistRun", "checklistGroups", "checklistItems", ...) to DataSet.
    /// </summary>
    public static class dStaticList
    {
        /// <summary>
        /// One DataSet is shared by every caller for the life of the process.
        /// </summary>
        static readonly DataSet m_dataSet = new DataSet("StaticList");

        public static DataSet DataSet
        {
            get { return m_dataSet; }
        }
    }
}
