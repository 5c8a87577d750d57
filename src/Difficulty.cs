/// <summary>
/// Indexes the four-entry DIFFICULTY_* tables and the difficulty buttons.
/// </summary>
public enum Difficulty
{
    Easy,
    Normal,
    Hard,
    Psycho
}
