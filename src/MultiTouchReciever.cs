/*
 * Routes up to two screen touches to a left and a right TouchController. A touch that begins away
 * from any UI hit claims the left stick on the left half of the screen and the right stick
 * otherwise. The finger id stored per side, or -1 when the side is free, sends later Moved and
 * Ended phases of that finger to the same controller. TouchCantOnOff(true) clears both ids and
 * stops Update from reading touches until it is called with false.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MultiTouchReciever : MonoBehaviour
{
	[SerializeField] TouchController m_LeftCont;
	[SerializeField] TouchController m_RightCont;

	bool m_CantTouch;
	int m_LeftTouchId = -1;
	int m_RightTouchId = -1;
	/// <summary>
	/// This list is shared by every instance and reused on each call, so IsPointerOverUIObject
	/// empties it once it has read the count.
	/// </summary>
	static List<RaycastResult> raycastResults = new List<RaycastResult>(); // 重要

	/// <summary>
	/// True when any raycaster under the current EventSystem hits something at the point, so a
	/// touch that starts on a button never claims a stick.
	/// </summary>
	public static bool IsPointerOverUIObject(Vector2 screenPosition)
	{
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = screenPosition;
		EventSystem.current.RaycastAll(eventDataCurrentPosition, raycastResults); // 重要
		bool ret = raycastResults.Count > 0;
		raycastResults.Clear();
		return ret;
	}

	public void TouchCantOnOff(bool _cant)
	{
		if (_cant)
		{
			m_CantTouch = true;
			m_LeftTouchId = -1;
			m_RightTouchId = -1;
		}
		else
		{
			m_CantTouch = false;
		}
	}

	public void ResetTouch()
	{
		m_LeftTouchId = -1;
		m_RightTouchId = -1;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			// Releasing both controllers before touch is turned back on means no stick keeps a
			// stale finger id when the app returns.
			TouchCantOnOff(true);
			m_LeftCont.ReleaseTouch();
			m_RightCont.ReleaseTouch();
			TouchCantOnOff(false);
		}
		else
		{
		}
	}

	void Update()
	{
        if (m_CantTouch)
        {
            return;
        }
        for (int touchIndex = 0; touchIndex < Input.touchCount; touchIndex++)
		{
			// Only the first two touches can take a stick; a later one is read only when it is a
			// stick's finger, which a finger resting on the UI can push to a later index.
			if(touchIndex > 1 && Input.touches [touchIndex].fingerId != m_LeftTouchId && Input.touches [touchIndex].fingerId != m_RightTouchId)
			{
				continue;
			}

			Touch touch = Input.touches [touchIndex];
			Vector2 position = Input.touches [touchIndex].position;

			switch (touch.phase)
			{
				case TouchPhase.Began:					
					if (IsPointerOverUIObject(Input.touches[touchIndex].position))
					{
						// 処理なし
					}
					else
					 {
						// Screen.width / 2 is integer division, so on a 1081-pixel screen the
						// split is at 540 and a touch at x 540.5 goes to the right stick.
						if (position.x < Screen.width / 2)
						{
							// A side that is already held ignores any further finger, and this
							// break leaves the switch, not the loop.
							if (m_LeftTouchId != -1)
							{
								break;
							}
							m_LeftTouchId = touch.fingerId;
							m_LeftCont.FirstTouchFromOther(position);
						}
						else
						{
							if (m_RightTouchId != -1)
							{
								break;
							}
							m_RightTouchId = touch.fingerId;
							m_RightCont.FirstTouchFromOther(position);
						}
					}
					break;
				case TouchPhase.Moved:
					if (touch.fingerId == m_LeftTouchId)
					{
						m_LeftCont.HoldAndMoveFromOther(position);
					}
					else if (touch.fingerId == m_RightTouchId)
					{
						// In cockpit view on the main scene, the right finger's moves go to
						// RotateTps instead of HoldAndMoveFromOther.
						if (GameArchive.I.IsCockpit && SCENE.Main == SceneSelecter.I.GetCurrentScene())
						{
							m_RightCont.RotateTps(position);
						}
						else
						{
							m_RightCont.HoldAndMoveFromOther(position);
						}
					}
					break;
				// An ended or a cancelled touch frees its stick.
				case TouchPhase.Canceled:
				case TouchPhase.Ended:		// タッチ
					if (touch.fingerId == m_LeftTouchId)
					{
						m_LeftCont.ReleaseTouchFromOther(position);
						m_LeftTouchId = -1;
					}
					else if (touch.fingerId == m_RightTouchId)
					{
                        m_RightCont.ReleaseTouchFromOther(position);
                        m_RightTouchId = -1;
					}
					break;
				default:
					break;
			}
		}
	}

}
