/*
 * Plain data holder pairing a problem text with two integer counts.
 */
namespace Cydario.Decision
{
    public class Problems
    {
        public int PlausibleDiagnoses;
        public int NewOrCurrentDrugs;
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string Problem = "";

        public Problems()
        {
            
        }
    }
}
