/*
 * Enumerations for language, room phase and slot state; RoomData writes RoomState as a byte, its
 * storage type.
 */
namespace MagickaServerUtil.Data
{
    public enum Language : int
    {
        en_US,
        fra_FR,
        deu_DE,
        spa_CA,
        spa_ES,
        rus_RU,
        zho_HANS,
        zho_HANT,
        jpn_JA
    }

    public enum RoomState : byte
    {
        Undefined,
        Lobby,
        WorldMap,
        Stage
    }

    public enum SlotState : byte
    {
        Open,
        Gentlemen,
        Close,
        _NUM
    }
}
