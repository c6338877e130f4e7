/*
 * Passes each pointer click that the EventSystem delivers to this object on to an event set in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using DG.Tweening;

public class TapReciever : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    UnityEvent m_OnClickEvent;

    public void OnPointerClick(PointerEventData eventData)
    {
        // タップした瞬間に処理を実行
        m_OnClickEvent.Invoke();
    }
}
