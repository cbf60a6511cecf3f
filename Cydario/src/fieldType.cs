namespace Cydario
{
    /// <summary>
    /// The field whose change an OnFieldChange handler is told about.
    /// </summary>
    public enum fieldType
    {
        PatientName
    }
}
