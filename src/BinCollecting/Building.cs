namespace RMSLib.AppData.BinCollecting
{
    /// <summary>
    /// The building where the waste was collected.
    /// </summary>
    public class Building
    {
    }
}
