namespace RMSLib.AppData.BinCollecting
{
    /// <summary>
    /// Lifting is the status a new BinLiftData starts in.
    /// </summary>
    public enum BinLiftStatus
    {
        /// <summary> Waiting for both RFID TAG and Arm Lifted signal. </summary>
        Lifting
    }
}
