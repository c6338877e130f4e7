/*
 * Virtual stick built on SelnobexTouchControllerBase that forwards touch input to a player
 * controller singleton. The left side sends movement and release, the right side sends rotation,
 * and IsDockScene picks PlayerControlerDock over PlayerControler. Stick size, maximum distance and
 * free distance are scaled by a per-side rate from GameArchive.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchController : SelnobexTouchControllerBase
{
  [SerializeField] private SIDE m_TouchSide = default;

	[SerializeField] private bool IsDockScene;

  private Vector2 m_BaseSize = Vector3.one;
  private float m_BaseMaxDistance = 1;
  private float m_BaseFreeDistance = 1;

	void Start()
	{
		// The base values are captured once before the first scaling, so each ChangeStickSize call
		// multiplies the originals rather than compounding; a base of 100 with a rate of 1.5 stays
		// 150 on every call.
		m_BaseSize = m_ImageTouchStartRect.sizeDelta;
		m_BaseMaxDistance = m_CurrentDistanceMax;
		m_BaseFreeDistance = m_FreeDistance;

		ChangeStickSize();
	}

  public override void OnTouchOff()
  {
		// Only the left stick reports release; the right stick does nothing on touch off.
		if(m_TouchSide == SIDE.Left)
    {
			if(IsDockScene)
			{
				PlayerControlerDock.I.RcvMoveRelease();
			}
      else
			{
				PlayerControler.I.RcvMoveRelease();
			}
    }
  }

	public void ChangeStickSize()
	{
		// Each side reads its own rate, and a rate of 1 restores the captured base values.
		float rate = GameArchive.I.StickSizeLeft;
		if (m_TouchSide == SIDE.Right)
		{
			rate = GameArchive.I.StickSizeRight;
		}
		m_ImageTouchStartRect.sizeDelta = m_BaseSize * rate;
		m_CurrentDistanceMax = m_BaseMaxDistance * rate;
		m_FreeDistance = m_BaseFreeDistance * rate;
	}

  public override void OnMove()
  {
		if (m_TouchSide == SIDE.Left)
		{
			if(IsDockScene)
			{
				PlayerControlerDock.I.RcvMove(m_MoveX,m_MoveY);
			}
			else
			{
				PlayerControler.I.RcvMove(m_MoveX,m_MoveY);
			}
		}
		else
		{
			if(IsDockScene)
			{
				PlayerControlerDock.I.RcvRotate(m_MoveX,m_MoveY);
			}
			else
			{
				PlayerControler.I.RcvRotate(m_MoveX,m_MoveY);
			}
		}
  }
}
