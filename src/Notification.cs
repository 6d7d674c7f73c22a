/// <summary>
/// Holds the string names of stage and game events, such as StagePrepare and OnGamePause, in one
/// shared place.
/// </summary>
[System.Serializable]
public class Notification
{
    /// <summary>
    /// These first two match the MainCamera methods StagePrepare and StageStart.
    /// </summary>
    static public string STAGE_PREPARE = "StagePrepare";
    static public string STAGE_START = "StageStart";
    static public string STAGE_FINISH = "StageFinish";
    static public string STAGE_LOST = "StageLost";
    static public string GAME_PAUSE = "OnGamePause";
    static public string GAME_RESUME = "OnGameResume";
    static public string GAME_EXIT = "OnGameExit";
    static public string GAME_RESTART = "OnGameRestart";
}
