namespace Cydario.End
{
    /// <summary>
    /// Marks the End screen's procedure entries (E&amp;M and other procedures).
    /// </summary>
    public interface iEndDxProc
    {
    }
}
