/*
 * Serializable tutorial flags kept as plain bools; GameStart reads m_TutoDock through LocalDataMgr
 * to choose its first scene.
 */
using UnityEngine;

[System.Serializable]
public class TutorialData
{
  public bool m_TutoMain;
  public bool m_TutoDock;
  public bool m_TutoRescue;
  public bool m_TutoTreasure;
  public bool m_TutoModuleCard;
}
