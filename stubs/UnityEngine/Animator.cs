// Stand-in for Unity's Animator (UnityEngine): remembers the last state asked for; nothing is animated.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in only: the state name last passed to Play (null before any).
        public string PlayedState { get; private set; }

        public void Play(string stateName) { PlayedState = stateName; }
    }
}
