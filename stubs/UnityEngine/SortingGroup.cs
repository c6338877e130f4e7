// Stand-in for Unity's SortingGroup (UnityEngine.Rendering): keeps its sorting order.
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
