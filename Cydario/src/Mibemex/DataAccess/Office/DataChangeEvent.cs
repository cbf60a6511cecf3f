namespace Mibemex.DataAccess.Office
{
    /// <summary>
    /// Raised when office data (patients, providers, offices, …) was changed somewhere.
    /// </summary>
    public delegate void DataChangeEvent(object sender, DataChangeEventArg e);
}
