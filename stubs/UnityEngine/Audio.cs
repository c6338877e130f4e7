// Stand-in for Unity's AudioSource and FFTWindow (UnityEngine): keeps its settings, whether it plays and how far (in real
// time, frame by frame); nothing is heard.
namespace UnityEngine
{
    public enum FFTWindow
    {
        Rectangular,
        Triangle,
        Hamming,
        Hanning,
        Blackman,
        BlackmanHarris,
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool bypassReverbZones { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            time = 0f;
        }

        public void Stop() { isPlaying = false; }

        void Update()
        {
            if (isPlaying) time += Time.unscaledDeltaTime;
        }

        // Silence: every band is zero.
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            System.Array.Clear(samples, 0, samples.Length);
        }
    }
}
