/// <summary>
/// One state of a StateObjectBase. Enter runs when the state becomes current, Execute every frame
/// while it is current, Exit when another ChangeState leaves it.
/// </summary>
public class State<T>
{
    public State(T owner)
    {
        Owner = owner;
    }

    protected T Owner { get; private set; }

    public virtual void Enter()
    {
    }

    public virtual void Execute()
    {
    }

    public virtual void Exit()
    {
    }
}
