namespace Evvofen.ObvoRa.Types
{
    /// <summary>
    /// The values 1, 2 and 4 are bit values, yet there is no Flags attribute and no zero member,
    /// and no display labels are given.
    /// </summary>
    public enum TakeTypes
    {
        Take = 1,
        Chime = 2,
        TelephonePrompt = 4,

        // Members the configuration objects use, added after the existing numbers.
        CHIME = 5,
        File = 6,
        LegendTelephonePrompt = 7,
        PROMPT = 8,
        TAKE = 9,
        Telephone = 10,
    }
}
