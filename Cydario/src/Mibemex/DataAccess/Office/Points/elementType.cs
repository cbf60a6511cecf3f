namespace Mibemex.DataAccess.Office.Points
{
    /// <summary>
    /// Kinds of points that are not visit elements.
    /// </summary>
    public enum elementType
    {
        noteMacro,
        ReviewComment
    }
}
