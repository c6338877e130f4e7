/// <summary>
/// Co-op pairing state. None is the unset value: a run that was never paired.
/// </summary>
public enum CoopState
{
    None,
    Wait,               // waiting for a partner
    Solo,               // no partner came
    Multi,              // playing with a partner
    SoloAfterMulti,     // the partner left
}
