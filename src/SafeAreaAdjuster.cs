/*
 * Once at start, pulls this RectTransform's edges inward on unusually tall or wide screens. In
 * portrait it insets the bottom by 50 and the top by 70; in landscape it insets the left and right
 * by 75 and the bottom by 50.
 */
using UnityEngine;


public class SafeAreaAdjuster : MonoBehaviour
{
    void Start()
    {
        if (Screen.width < Screen.height)
        {
            //세로모드
            float xy_ratio = 1.0f * Screen.width / Screen.height;
            // Multiplying by 1.0f forces float division. For example, 1080x2340 gives about 0.46,
            // which is below the threshold, so the insets apply.
            if (xy_ratio < 0.56214863f)
            {
                RectTransform mr_rt = GetComponent<RectTransform>();
                mr_rt.offsetMin = new Vector2(0, 50);
                mr_rt.offsetMax = new Vector2(0, -70);
            }
        }
        else
        {
            //가로모드
            float xy_ratio = 1.0f * Screen.width / Screen.height;
            if (xy_ratio > 1.778889f)
            {
                RectTransform mr_rt = GetComponent<RectTransform>();
                mr_rt.offsetMin = new Vector2(75, 50);
                mr_rt.offsetMax = new Vector2(-75, 0);
            }
        }
    }
}
