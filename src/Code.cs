using System;

namespace RMSLib.AppData
{
    /// <summary>
    /// An entry of a code table: its id and the text shown for it.
    /// </summary>
    [Serializable]
    public class Code
    {
        public String Id { get; set; }
        /// <summary>
        /// A choice item keeps each line of item_value as a Description.
        /// </summary>
        public String Description { get; set; }
    }
}
