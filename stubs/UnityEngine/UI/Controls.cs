// Stand-in for Unity's UI Slider, InputField and ContentSizeFitter (UnityEngine.UI): they keep their values.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class ContentSizeFitter : MonoBehaviour
    {
    }
}
