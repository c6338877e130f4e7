// Stand-in for Unity's Random (UnityEngine): Range over one shared System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        // min included, max excluded; min when the range is empty.
        public static int Range(int min, int max) => min < max ? s_Random.Next(min, max) : min;

        // min and max both included.
        public static float Range(float min, float max)
        {
            const int steps = 1 << 24;
            return min + (max - min) * (s_Random.Next(steps + 1) / (float)steps);
        }
    }
}
