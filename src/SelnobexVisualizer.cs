/*
 * Pulses this object's scale with the low end of the current BGM's spectrum.
 */
using UnityEngine;
using DG.Tweening;

public class SelnobexVisualizer : MonoBehaviour
{
    [SerializeField]
    private float _sizeRate = 1f;

    [Range(0, 1)]
    public float t = 1f;

    private float _lastLow;

    float[] _spectrum = new float[256];

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        SoundMgr.I.CurrentBgmSource.GetSpectrumData(_spectrum, 0, FFTWindow.Rectangular);

        var low = 0f;
        // Only bins 1 and 2 of the 256 are summed.
        for (var i = 1; i < 3; i++)
        {
            low += _spectrum[i];
        }

        // t is the blend weight: 1 uses only this frame, and 0.5 averages it with the last value.
        // The scale is then 1 plus _sizeRate times the blended value.
        low = (_lastLow * (1f - t) + low * t);

        transform.localScale = Vector3.one * _sizeRate * low + Vector3.one;

        _lastLow = low;
    }
}
