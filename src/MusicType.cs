/// <summary>
/// Eight music identifiers with values zero through seven, ending with unload.
/// </summary>
public enum MusicType
{
     
    mainMap,
     
    game_nomal,
     
    game_1001,
     
    game_1002,
     
    game_1003,
     
    game_1004,
     
    game_bos,

    unload
}
