/// <summary>
/// SoundMgr makes one source per value and the clips are named after the members. Values 2 to 14
/// are the selectable songs that SoundDefine.GetSelectedBgms lists by number.
/// </summary>
public enum BgmType
{
    Voyage,
    Result,
    Music01,            // 2: first selectable song
    Music02,
    Music03,
    Music04,
    Music05,
    Music06,
    Music07,
    Music08,
    Music09,            // also the boss song
    Music10,
    Music11,
    Music12,
    Music13,            // 14: last selectable song
    InDock01,
    InDock02,
    InDock03,
}
