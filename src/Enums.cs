/// <summary>
/// 事件标识
/// </summary>
public enum EventKey
{
    GameEnterArena,
    GameArenaBePromoted,
    GameContinue,
    GameClearing,
    ReturnToTheHall,
    CreateCheckPoint,
    ThroughCheckPoint,
    PlayFreeFallEnd,
    PlayDie,
    PlayStateChange,
    PlayRapidDrop,
    PlayScoreChange,
    PlayEnergyChange,
    UpDateDailyBonus,
    UpDateDailyBonusTime,
    UpDatePackage,
    UseSkinChange,
}

/// <summary>
/// 窗口标识，与 Resources/GameWindow 下的预制体同名
/// </summary>
public enum WindowID
{
    ClearingUI,
    DailyBonusUI,
    PromotedUI,
    RiseAgainUI,
    SetingUI,
    SkinUnlockUI,
    StoreUI,
    TaskAwardUI,
    Turntable,
    LanguageUI,
}

/// <summary>
/// 游戏状态
/// </summary>
public enum GameState
{
    InHall,
    InGame,
    Stop,
    GameOver,
}

/// <summary>
/// 竞技场类型
/// </summary>
public enum ArenaType
{
    StageMode,
    EndlessMode,
}

/// <summary>
/// 平台类型，数值与 ParameterData 中的类型一致（0 为缺口）
/// </summary>
public enum TerraceType
{
    Security = 1,
    Obstacle = 2,
}

/// <summary>
/// 平台材质类型
/// </summary>
public enum TerraceMaterialType
{
    Security,
    Obstacle,
    Smashed,
    Bottom,
}

/// <summary>
/// 礼包领取状态
/// </summary>
public enum GiftState
{
    NotGet,
    AbleToGet,
    AlreadyGet,
}
