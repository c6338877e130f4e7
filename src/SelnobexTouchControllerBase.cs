/*
 * Acts as a virtual touch stick for UI. It converts screen positions into this RectTransform's
 * local space and puts a base image at the touch start and a knob that follows the finger but
 * stays within m_CurrentDistanceMax. The offset becomes m_MoveX and m_MoveY in -1 to 1, which
 * subclasses read in OnMove, and a release ends in OnTouchOff. Input comes either from
 * Input.mousePosition (FirstTouch, HoldAndMove, ReleaseTouch) or from positions a caller passes in
 * (the FromOther methods), and each path expects a first-touch call, then move calls, then a
 * release. With GameArchive.I.FixedStick the base stays at m_FixtyPos, and the FromOther path can
 * also report short touches as taps.
 */
using UnityEngine;

public class SelnobexTouchControllerBase : MonoBehaviour
{
    [SerializeField]
    [Header("UIカメラ")]
    Camera m_UiCamera = null;

    // 自RectTransform
    private RectTransform m_ThisRect = null;

    [SerializeField]
    [Header("タッチ開始の座標")]
    public Vector2 m_TouchStartPos;
    [SerializeField]
    [Header("現在のタッチ座標")]
    public Vector2 m_TouchCurrentPos;
    [SerializeField]
    [Header("タッチが離された時の座標")]
    public Vector2 m_TouchReleasePos;
    [SerializeField]
    [Header("タッチ開始座標に表示するImageObj")]
    public RectTransform m_ImageTouchStartRect;
    [SerializeField]
    [Header("現在のタッチ座標に着いていくImageObj")]
    private RectTransform m_ImageCurrentTouchRect;
    /// <summary>
    /// Radius in local units that the knob may move from the base; in stick mode it is also the
    /// offset at which an axis reaches full value.
    /// </summary>
    [SerializeField]
    [Header("子TouchImageの移動限界")]
    public float m_CurrentDistanceMax = 75.0f;
    /// <summary>
    /// Dead zone: an axis offset within plus or minus this value gives 0.
    /// </summary>
    [SerializeField]
    [Header("タッチ移動処理を弾く遊び距離")]
    public float m_FreeDistance = 25.0f;

    [SerializeField]
    [Header("タッチImageの表示制御用")]
    private CanvasGroup m_ImageTouchCanvasGroup = null;
    [SerializeField]
    [Header("タッチImage表示時のAlpha値")]
    private float m_TouchActiveAlpha;
    /// <summary>
    /// When true, output grows in proportion to the offset past the dead zone; when false, each
    /// axis snaps to -1, 0 or 1.
    /// </summary>
    [SerializeField]
    [Header("スティックとするか否か")]
    private bool m_IsStick;
    [SerializeField]
    private Transform m_FixtyPos;
    [SerializeField]
    private bool m_NoLimit;

    [SerializeField]
    private bool m_IsCheckTap;
    /// <summary>
    /// Stays true from a touch start until the finger moves more than 5 units or the tap fires; it
    /// is only set when m_IsCheckTap is on.
    /// </summary>
    private bool m_IsTap;
    [SerializeField]
    private GameObject m_TapObj;

    public float m_MoveY;
    public float m_MoveX;

    /// <summary>
    /// Cleared when a fixed-stick touch in the Dock scene begins far from the base; the knob still
    /// follows, but movement values stop updating.
    /// </summary>
    private bool m_CanDrag = true;
    /// <summary>
    /// Local position of the first touch under a fixed stick, used as the origin for the tap check.
    /// </summary>
    private Vector2 m_FIxedFirstTouchPos = Vector2.zero;

    void Awake()
    {
        m_ThisRect = GetComponent<RectTransform>();

        // GameArchive.I is read here, so it must already be set when this Awake runs.
        if (GameArchive.I.FixedStick)
        {
            m_ImageTouchStartRect.position = m_FixtyPos.position;
            m_ImageCurrentTouchRect.position = m_FixtyPos.position;
        }
    }

    public void FirstTouch()
    {
        // The base and the knob both start at the touch point, and then the images are shown.
        m_TouchStartPos = Input.mousePosition;
        m_TouchStartPos = GetLocalPosition(m_ImageTouchStartRect, m_TouchStartPos);

        m_ImageTouchStartRect.anchoredPosition = m_TouchStartPos;
        m_ImageCurrentTouchRect.anchoredPosition = m_TouchStartPos;

        m_ImageTouchCanvasGroup.alpha = m_TouchActiveAlpha;
    }

    public void FirstTouchFromOther(Vector2 _Pos)
    {
        // Each new touch clears any drag block left by the previous one.
        m_CanDrag = true;
        if (m_IsCheckTap)
        {
            m_IsTap = true;
        }

        if (GameArchive.I.FixedStick)
        {
            m_ImageTouchStartRect.position = m_FixtyPos.position;
            // Under a fixed stick, the touch sets only the knob; HoldAndMoveFromOther reloads
            // m_TouchStartPos from the base on each call.
            m_TouchCurrentPos = GetLocalPosition(m_ImageCurrentTouchRect, _Pos);
            m_FIxedFirstTouchPos = m_TouchCurrentPos;
            m_ImageCurrentTouchRect.anchoredPosition = m_TouchCurrentPos;
            m_ImageCurrentTouchRect.gameObject.SetActive(true);

            if (SceneSelecter.I.GetCurrentScene() == SCENE.Dock)
            {
                // With the default max of 75, a touch in the Dock scene that starts more than 125
                // units (75 + 50) from the base disables dragging for that touch.
                float dist = Vector2.Distance(m_TouchCurrentPos, m_ImageTouchStartRect.anchoredPosition);
                if (dist > m_CurrentDistanceMax + 50.0f)
                {
                    m_CanDrag = false;
                }
            }
        }
        else
        {
            m_TouchStartPos = _Pos;
            m_TouchStartPos = GetLocalPosition(m_ImageTouchStartRect, m_TouchStartPos);

            m_ImageTouchStartRect.anchoredPosition = m_TouchStartPos;
            m_ImageCurrentTouchRect.anchoredPosition = m_TouchStartPos;
        }

        m_ImageTouchCanvasGroup.alpha = m_TouchActiveAlpha;
    }

    public void VisibleControler(bool _visible)
    {
        if (_visible)
        {
            m_ImageTouchCanvasGroup.alpha = m_TouchActiveAlpha;
        }
        else
        {
            m_ImageTouchCanvasGroup.alpha = 0.0f;
        }
    }

    public void HoldAndMove()
    {
        // The knob position comes from Lerp with t = max / distance. Lerp clamps t to 1, so within
        // 75 units the knob sits under the finger; at 150 units t is 0.5 and the knob stops 75
        // units out in the same direction.
        m_TouchCurrentPos = Input.mousePosition;
        m_TouchCurrentPos = GetLocalPosition(m_ImageCurrentTouchRect, m_TouchCurrentPos);

        // タッチ座標 - 初期タッチ座標の距離
        float TouchDistance = Vector2.Distance(m_TouchStartPos, m_TouchCurrentPos);
        // 距離 → 距離Max からの割合
        float RateMax = m_CurrentDistanceMax / TouchDistance;
        // タッチ開始位置の座標 → タッチ位置の座標 を ↑の割合で補間した座標
        Vector2 movePos = Vector2.Lerp(m_TouchStartPos, m_TouchCurrentPos, RateMax);

        // 中央タッチ位置より この位置から座標移動開始(走る状態
        m_ImageCurrentTouchRect.anchoredPosition = movePos;

        // タッチ操作を行なっていない起動時の移動値
        m_MoveX = m_TouchCurrentPos.x - m_TouchStartPos.x;
        m_MoveY = m_TouchCurrentPos.y - m_TouchStartPos.y;

        if (m_IsStick)
        {
            // With the defaults 75 and 25, MoveMax is 50: an offset of 50 gives (50 - 25) / 50 =
            // 0.5, an offset of 100 gives 1.5, which the clamp below cuts to 1, and -40 gives
            // -0.3.
            var MoveMax = m_CurrentDistanceMax - m_FreeDistance;
            // 初期タッチ座標から障害物5より上に行ったのでX値-5/75 21/75 → 0.28
            if (m_MoveX > m_FreeDistance)
            {
                m_MoveX = (m_MoveX - m_FreeDistance) / MoveMax;
            }
            // 初期タッチ座標から障害物5より下に行ったのでX値+5/75 -21/75 → -0.28
            else if (m_MoveX < -m_FreeDistance)
            {
                m_MoveX = (m_MoveX + m_FreeDistance) / MoveMax;
            }
            // 指定の障害物サイズを超えていない
            else
            {
                m_MoveX = 0.0f;
            }

            if (m_MoveY > m_FreeDistance)
            {
                m_MoveY = (m_MoveY - m_FreeDistance) / MoveMax;
            }
            else if (m_MoveY < -m_FreeDistance)
            {
                m_MoveY = (m_MoveY + m_FreeDistance) / MoveMax;
            }
            // 指定の障害物サイズを超えていない
            else
            {
                m_MoveY = 0.0f;
            }
        }
        else
        {
            // Button-like mode: any offset beyond the dead zone counts as a full push.
            if(m_MoveX > m_FreeDistance)
            {
                m_MoveX = 1.0f;
            }
            else if(m_MoveX < -m_FreeDistance)
            {
                m_MoveX = -1.0f;
            }
            else
            {
                m_MoveX = 0.0f;
            }

            if (m_MoveY > m_FreeDistance)
            {
                m_MoveY = 1.0f;
            }
            else if (m_MoveY < -m_FreeDistance)
            {
                m_MoveY = -1.0f;
            }
            else
            {
                m_MoveY = 0.0f;
            }
        }

        // 値の濃さを限界まで
        m_MoveX = Mathf.Clamp(m_MoveX, -1.0f, 1.0f);
        m_MoveY = Mathf.Clamp(m_MoveY, -1.0f, 1.0f);

        // OnMove runs after each move, with the final values already set.
        OnMove();
    }

    public void RotateTps(Vector2 _pos)
    {
        // Hides the stick and turns horizontal drag into a per-call delta, because the start x
        // moves to the current x on each call. A previous x of 100 and a current x of 90 give 10
        // times Sensitivity, so leftward motion is positive, and m_MoveY is always 0.
        if(m_ImageTouchCanvasGroup.alpha > 0.0f)
        {
            m_ImageTouchCanvasGroup.alpha = 0.0f;
        }

        m_TouchCurrentPos = GetLocalPosition(m_ImageCurrentTouchRect, _pos);

        float moveX = m_TouchStartPos.x - m_TouchCurrentPos.x;
        m_TouchStartPos.x = m_TouchCurrentPos.x;

        m_MoveX = moveX * GameArchive.I.Sensitivity;
        m_MoveY = 0.0f;
        OnMove();
    }

    public void HoldAndMoveFromOther(Vector2 _pos)
    {
        m_TouchCurrentPos = GetLocalPosition(m_ImageCurrentTouchRect, _pos);
        if (GameArchive.I.FixedStick)
        {
            // Under a fixed stick, offsets are always measured from the fixed base.
            m_TouchStartPos = m_ImageTouchStartRect.anchoredPosition;
        }

        // タッチ座標 - 初期タッチ座標の距離
        float TouchDistance = Vector2.Distance(m_TouchStartPos, m_TouchCurrentPos);

        // Movement over 5 units cancels the tap; it is measured from the first touch under a fixed
        // stick, otherwise from the start point.
        if (m_IsCheckTap)
        {
            if (m_IsTap)
            {
                if (GameArchive.I.FixedStick)
                {
                    float dist = Vector2.Distance(m_FIxedFirstTouchPos, m_TouchCurrentPos);
                    if(dist > 5.0f)
                        m_IsTap = false;
                }
                else
                {
                    if (TouchDistance > 5.0f)
                    {
                        m_IsTap = false;
                    }
                }
            }
        }

        // 距離 → 距離Max からの割合
        float RateMax = m_CurrentDistanceMax / TouchDistance;
        // タッチ開始位置の座標 → タッチ位置の座標 を ↑の割合で補間した座標
        Vector2 movePos = Vector2.Lerp(m_TouchStartPos, m_TouchCurrentPos, RateMax);

        // 中央タッチ位置より この位置から座標移動開始(走る状態
        m_ImageCurrentTouchRect.anchoredPosition = movePos;

        // The knob has already been placed, so a blocked drag still shows the knob but leaves
        // m_MoveX, m_MoveY and OnMove untouched.
        if (!m_CanDrag)
            return;

        // タッチ操作を行なっていない起動時の移動値
        m_MoveX = m_TouchCurrentPos.x - m_TouchStartPos.x;
        m_MoveY = m_TouchCurrentPos.y - m_TouchStartPos.y;

        if (m_IsStick)
        {
            var MoveMax = m_CurrentDistanceMax - m_FreeDistance;
            // 初期タッチ座標から障害物5より上に行ったのでX値-5/75 21/75 → 0.28
            if (m_MoveX > m_FreeDistance)
            {
                m_MoveX = (m_MoveX - m_FreeDistance) / MoveMax;
            }
            // 初期タッチ座標から障害物5より下に行ったのでX値+5/75 -21/75 → -0.28
            else if (m_MoveX < -m_FreeDistance)
            {
                m_MoveX = (m_MoveX + m_FreeDistance) / MoveMax;
            }
            // 指定の障害物サイズを超えていない
            else
            {
                m_MoveX = 0.0f;
            }

            if (m_MoveY > m_FreeDistance)
            {
                m_MoveY = (m_MoveY - m_FreeDistance) / MoveMax;

            }
            else if (m_MoveY < -m_FreeDistance)
            {
                m_MoveY = (m_MoveY + m_FreeDistance) / MoveMax;
            }
            // 指定の障害物サイズを超えていない
            else
            {
                m_MoveY = 0.0f;
            }
        }
        else
        {
            if (m_MoveX > m_FreeDistance)
            {
                m_MoveX = 1.0f;
            }
            else if (m_MoveX < -m_FreeDistance)
            {
                m_MoveX = -1.0f;
            }
            else
            {
                m_MoveX = 0.0f;
            }

            if (m_MoveY > m_FreeDistance)
            {
                m_MoveY = 1.0f;
            }
            else if (m_MoveY < -m_FreeDistance)
            {
                m_MoveY = -1.0f;
            }
            else
            {
                m_MoveY = 0.0f;
            }
        }

        // With m_NoLimit, proportional stick values pass through unclamped, for example 1.5 for a
        // 100-unit offset with the defaults.
        if (!m_NoLimit)
        {
            // 値の濃さを限界まで
            m_MoveX = Mathf.Clamp(m_MoveX, -1.0f, 1.0f);
            m_MoveY = Mathf.Clamp(m_MoveY, -1.0f, 1.0f);
        }

        OnMove();
    }

    public void ReleaseTouch()
    {
        // The release position is stored, the images are hidden and OnTouchOff is called.
        m_TouchReleasePos = Input.mousePosition;
        m_TouchReleasePos = GetLocalPosition(m_ImageTouchStartRect, m_TouchReleasePos);
        m_ImageTouchCanvasGroup.alpha = 0.0f;

        OnTouchOff();
    }

    void FuncTap(Vector2 _pos)
    {
        m_IsTap = false;

        m_TapObj.transform.position = _pos;
        m_TapObj.SetActive(true);

        // ResetTap is called by name after 0.5 seconds to hide the tap marker.
        Invoke("ResetTap", 0.5f);
    }

    void ResetTap()
    {
        m_TapObj.SetActive(false);
    }

    public void ReleaseTouchFromOther(Vector2 _pos)
    {
        m_TouchReleasePos = _pos;
        m_TouchReleasePos = GetLocalPosition(m_ImageTouchStartRect, m_TouchReleasePos);
        if (m_IsCheckTap)
        {
            if (m_IsTap)
            {
                // The marker goes to the release point converted into world space through
                // Camera.main, not through m_UiCamera.
                Vector2 touch = Camera.main.ScreenToWorldPoint(_pos);
                FuncTap(touch);
            }
        }

        // A free stick hides both images; a fixed stick hides only the knob, so the base stays on
        // screen.
        if (!GameArchive.I.FixedStick)
        {
            m_ImageTouchCanvasGroup.alpha = 0.0f;
        }
        else
        {
            m_ImageCurrentTouchRect.gameObject.SetActive(false);
        }

        OnTouchOff();
    }

    /// <summary>
    /// Hooks for subclasses: OnMove runs after each move update and OnTouchOff after each release;
    /// both are empty here.
    /// </summary>
    public virtual void OnMove()
    {

    }

    public virtual void OnTouchOff()
    {

    }

    /// <summary>
    /// Converts a screen point into this object's RectTransform local space through m_UiCamera; the
    /// _targetRect argument does not change the result.
    /// </summary>
    private Vector2 GetLocalPosition(RectTransform _targetRect, Vector2 screenPosition)
    {
        Vector2 vTempPos = Vector2.zero;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_ThisRect, screenPosition, m_UiCamera, out vTempPos);

        return vTempPos;
    }
}
