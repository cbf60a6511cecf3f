namespace Cydario.Patient
{
    /// <summary>
    /// An (ID, display text) pair of a lookup list.
    /// </summary>
    public class IDDisplayPair<T1, T2>
    {
        public T1 ID { get; }
        public T2 Display { get; }

        public IDDisplayPair(T1 ID, T2 Display)
        {
            this.ID = ID;
            this.Display = Display;
        }
    }
}
