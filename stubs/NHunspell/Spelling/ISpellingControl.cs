// Stand-in for the NHunspellComponent spelling library (see NHunspell.csproj).
using System.Collections.Generic;

namespace NHunspellComponent.Spelling
{
    /// <summary>
    /// An editor that draws spelling marks: UnderlinedSections holds (start, length) of each
    /// misspelled word.
    /// </summary>
    public interface ISpellingControl
    {
        bool IsSpellingEnabled { get; }
        bool IsSpellingAutoEnabled { get; }
        Dictionary<int, int> UnderlinedSections { get; set; }
    }
}
