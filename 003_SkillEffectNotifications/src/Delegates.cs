/// <summary>
/// Callbacks passed between the client's scripts: completion of pages, notices and effects.
/// </summary>
public delegate void DeleGenericNoParam();
public delegate void DeleGenericOneParam<T>(T _param);
public delegate void DeleGenericTwoParam<T1, T2>(T1 _param1, T2 _param2);

public delegate void DelegateClose();

/// <summary>
/// A sub notice (SNotice_*) has played; the next one of its group may start.
/// </summary>
public delegate void CompleteSubNotification();

/// <summary>
/// A group of sub notices has played; the notice that carried them may finish.
/// </summary>
public delegate void CompleteNotification();

/// <summary>
/// A tile offered for a land skill was picked; tileSeq is its index on the board.
/// </summary>
public delegate void ActiveLandSkillDelegate(int tileSeq);
