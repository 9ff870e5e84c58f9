/// <summary>
/// Mode the game is in; GM alone writes it.
/// </summary>
public enum E_GameStep
{
    Lobby,
    InGame,
    InGamePause,
    InGameGameOver,
}

public enum E_BallState
{
    Ready,
    Flying,
}

public enum E_GameType
{
    Classic,
    Double,
    TimeLimit3Min,
}

public enum E_BoarderItemType
{
    Zombie,
    Block,
}

/// <summary>
/// What a dead zombie drops.
/// </summary>
public enum E_ItemType
{
    None,
    Ball,
    Coin,
}

/// <summary>
/// Shop items; each name is a key of the ItemInfo sheet.
/// </summary>
public enum E_ItemInfo
{
    ProhibitOneTurnHeadway,
    Damage2XUp,
    ThunderBolt,
    AddOneBall,
    Push1Line,
}

/// <summary>
/// Keys of the TextInfo sheet; every value needs a row there.
/// </summary>
public enum E_TextInfo
{
    // Message
    MsgWelcome,
    MsgFirstExcute,
    BestScore,
    GameOverDay,

    // Item
    ItemUsed,
    ItemBuySuccess,
    ItemBuyFail,
    ItemName_ProhibitOneTurnHeadway,
    ItemName_Damage2XUp,
    ItemName_ThunderBolt,
    ItemName_AddOneBall,
    ItemName_Push1Line,
    ItemExplain_ProhibitOneTurnHeadway,
    ItemExplain_Damage2XUp,
    ItemExplain_ThunderBolt,
    ItemExplain_AddOneBall,
    ItemExplain_Push1Line,

    // Label
    Play,
    Help,
    HelpContent,
    Shop,
}

/// <summary>
/// One sheet row: parses a line of the sheet into a record and gives the record's key.
/// </summary>
public interface IRecordStringToRecord<K, T>
{
    T RecordStringToRecord(string recordString);
    K GetKey();
}

namespace DefineDatas
{
    public enum E_CardFlip
    {
        ToMask,
        ToNumber,
        Inverse,
    }
}
