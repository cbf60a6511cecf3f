namespace Cydario.End
{
    /// <summary>
    /// Raised when an End entry's fee or RVU has been recalculated.
    /// </summary>
    public delegate void FeeChange(object sender, FeeChangeEventArgs e);
}
