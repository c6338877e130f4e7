/// <summary>
/// Holds the current state, none until the first ChangeState.
/// </summary>
public class StateMachine<T>
{
    State<T> m_CurrentState;

    public State<T> CurrentState { get { return m_CurrentState; } }

    /// <summary>
    /// Exit of the current state, then Enter of the new one. The new state is current before its
    /// Enter runs, so a ChangeState made inside Enter goes on from it.
    /// </summary>
    public void ChangeState(State<T> state)
    {
        if (m_CurrentState != null)
        {
            m_CurrentState.Exit();
        }
        m_CurrentState = state;
        m_CurrentState.Enter();
    }

    public void Update()
    {
        if (m_CurrentState != null)
        {
            m_CurrentState.Execute();
        }
    }
}
