/// <summary>
/// Ids of the in-process notices (Inform, Inform&lt;T&gt;, InformMainThread). Only the ids the code names.
/// </summary>
public enum eInfomId
{
    NetConnectFailed,

    TipDialog,
    TipHint,
    TipChoice,
    TipWait,
    TipWaitClose,
    TipChoiceClose,

    LoadingGetData,
    LoadingFinished,
    LoadingPlayersStart,
    LoadingPlayersFinished,

    SenceChange,
}
