/*
 * Declares four enumerations shared by the game code; YukkuriType names are parsed
 * case-insensitively by the stage loader.
 */
namespace InabaUwa
{
    public enum YukkuriType
    {
        reimu, /* 通常れいむ */
        suireimu,
        marisa,
        dosmarisa
    }
    public enum Move
    {
        straight,
        zigzag
    }
    public enum DieReason
    {
        Beki,
        Hit,
    }

    public enum Side 
    {
        left,
        right,
    }
}
