namespace RMSLib.AppData.BinCollecting
{
    /// <summary>
    /// Represents a bin. 
    /// This class is NOT dedicated for transferring data between app and "bin hardware/sensor" component, use "BinLiftData" for such purpose.
    /// </summary>
    public class BinItem
    {
        /// <summary>
        /// Defaults: a new bin counts as scheduled and not yet lifted.
        /// </summary>
        public BinItem()
        {
            this.IsScheduled = true;
            this.Lifted = false;
        }

        public BinItem(string wasteType)
            : this()
        {
            this.WasteType = wasteType;
        }

        public string JobNumber { get; set; }
        /// <summary>
        /// Bin Identification number.
        /// </summary>
        public string BinID { get; set; }

        public string BinType { get; set; }
        /// <summary> Waste type of a bin on the job. </summary>
        public string WasteType { get; set; }

        /// <summary> Weight in Kg. </summary>
        public float WeightInKg { get; set; }

        public bool RfidTagDetected { get; set; }

        /// <summary>
        /// A weight of exactly 0 reads as no weight here, while BinLiftData treats a stored 0 as
        /// present.
        /// </summary>
        public bool HasWeight { get { return WeightInKg != 0; } }

        /// <summary>
        /// Cafeteria specific.
        /// </summary>
        public bool Lifted{ get; set; }

        public string HopperNum { get; set; }

        /// <summary>
        /// Is a scheduled bin included in the service of this job.
        /// </summary>
        public bool IsScheduled { get; set; }


        public override string ToString()
        {
            return string.Format("JobNumber=\"{0}\", BinID=\"{1}\", BinType={2}, WasteType={3}, WeightInKg={4}, Lifted={5}, IsScheduled={6}", JobNumber, BinID, BinType, WasteType, WeightInKg, Lifted, IsScheduled);
        }
    }
}
