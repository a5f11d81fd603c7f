namespace Bible.Model
{
    /// <summary>
    /// Marks the assembly whose embedded resources hold the translations.
    /// </summary>
    public class LoadResourceText
    {
    }
}
