namespace Mibemex.UIControls
{
    /// <summary>
    /// A screen whose elements an InteliNote point can set.
    /// </summary>
    public interface iInteliNoteSettable
    {
        void InteliNoteSetElement(string elementID, bool value, int categoryID, int ordinal);
    }
}
