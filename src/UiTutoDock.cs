/*
 * Shows the dock tutorial overlay through two states: entering Dock activates the overlay and
 * leaving Dock deactivates it, so its visibility follows the state. OpenPanel enters Dock. PushOk
 * records in saved tutorial data that the tutorial was seen and then closes, which shows the
 * first-recommend object and returns DockFlow to its Wait state.
 */
using UnityEngine;

public class UiTutoDock : StateObjectBase<UiTutoDock, UiTutoDock.State>
{
    public enum State
    {
        None,
        Dock
    }


    [SerializeField]
    GameObject m_TutoDockObj;

    [SerializeField]
    GameObject m_FirstRecommendObj;

    /// <summary>
    /// Singleton; a second instance destroys its own game object in Awake.
    /// </summary>
    public static UiTutoDock I{ get; private set; }

    void Awake()
    {
        if( I != null ){
            Destroy( gameObject );
            return;
        }
        I = this;
    }	

    void Start()
    {
        stateList.Add( new StateTutoDockNone(this) );
        stateList.Add( new StateTutoDock(this) );

        stateMachine = new StateMachine<UiTutoDock>();

        ChangeState( State.None );
    }



    public class StateTutoDockNone : State<UiTutoDock>
    {
        public StateTutoDockNone( UiTutoDock owner )
            :base(owner)
        {
        }

        public override void Enter(){
        }


        public override void Execute(){
        }


        public override void Exit(){
        }

    }
    public class StateTutoDock : State<UiTutoDock>
    {
        public StateTutoDock( UiTutoDock owner )
            :base(owner)
        {
        }

        public override void Enter(){

            Owner.m_TutoDockObj.SetActive( true );
        }

        public override void Execute(){
        }


        public override void Exit(){

            Owner.m_TutoDockObj.SetActive( false );

        }
    }


    public void OpenPanel(){
        ChangeState( State.Dock );
    }

    public void ClosePanel(){

        // Leaving Dock runs its Exit, which hides the overlay.
        ChangeState( State.None );

        m_FirstRecommendObj.SetActive( true );

        DockFlow.I.ChangeState(DockFlow.State.Wait);
    }


    public void PushOk()
    {
        //まだ触れなくする
        if( IsCurrentState(State.None) )
        {
            return;
        }

        SoundMgr.I.PlaySe( SeType.Button_Act, 1f, 1f, 0f );

        // Saves only when the flag changes, so repeated OK presses write nothing.
        if( !LocalDataMgr.I.m_TutorialData.m_TutoDock ){
            LocalDataMgr.I.m_TutorialData.m_TutoDock = true;
            LocalDataMgr.I.Save( LOCAL_DATA.TutorialData );
        }

        if( IsCurrentState( State.Dock ) ){
            ClosePanel();
        }
    }

}
