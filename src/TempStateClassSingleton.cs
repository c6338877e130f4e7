/*
 * Keeps a singleton alive across scene loads and drives it with a state machine that has a single
 * None state whose handlers do nothing. A second copy destroys its whole GameObject in Awake.
 * Start registers the state, creates the machine and enters None last.
 */
using DG.Tweening;
using UnityEngine;

public class TempStateClassSingleton : StateObjectBase<TempStateClassSingleton, TempStateClassSingleton.State>
{
    void Awake()
    {
        if (I != null)
        {
            // Returning here keeps the duplicate from overwriting I.
            Destroy(this.gameObject);
            return;
        }

        I = this;
        DontDestroyOnLoad(this);
    }

    public static TempStateClassSingleton I { get; private set; }

    public enum State
    {
        None,
    }

    void Start()
    {
        stateList.Add(new TempStateClassSingletonNone(this));

        stateMachine = new StateMachine<TempStateClassSingleton>();
        ChangeState(State.None);
    }

    public class TempStateClassSingletonNone : State<TempStateClassSingleton>
    {
        public TempStateClassSingletonNone(TempStateClassSingleton owner) : base(owner)
        {
        }

        public override void Enter()
        {

        }

        public override void Execute()
        {

        }

        public override void Exit()
        {
        }
    }

}
