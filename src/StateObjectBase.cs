using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the flows and screens that run as a state machine. The subclass fills stateList in the
/// order of TEnum, creates stateMachine in its Start and then calls ChangeState; from then on the
/// current state's Execute runs every frame, also at timeScale 0.
/// </summary>
public class StateObjectBase<T, TEnum> : MonoBehaviour where TEnum : struct, Enum
{
    // One state per TEnum value, at the index of that value.
    protected List<State<T>> stateList = new List<State<T>>();
    protected StateMachine<T> stateMachine;

    /// <summary>
    /// Leaves the current state and enters the given one at once, even if it is already current.
    /// </summary>
    public void ChangeState(TEnum state)
    {
        stateMachine.ChangeState(stateList[Convert.ToInt32(state)]);
    }

    public bool IsCurrentState(TEnum state)
    {
        return stateMachine.CurrentState == stateList[Convert.ToInt32(state)];
    }

    protected void Update()
    {
        stateMachine.Update();
    }
}
