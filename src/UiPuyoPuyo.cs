using UnityEngine;
using DG.Tweening;

/// <summary>
/// 小さい値と大きい値の中間を常にプルプルしてるやつ
/// </summary>
public class UiPuyoPuyo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var rt = GetComponent<RectTransform>();
        if (rt)
        {
            // Endless punch of 0.1 in x and y over 0.75 seconds, on unscaled time.
            rt.DOPunchScale(new Vector3(0.1f, 0.1f, 0.0f), 0.75f, 1, 1).SetUpdate(true).SetLoops(-1);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
