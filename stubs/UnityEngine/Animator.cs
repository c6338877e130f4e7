// Stand-in for Unity's Animator (UnityEngine): nothing is animated.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }
}
