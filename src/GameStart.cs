/*
 * Runs when the boot scene starts and forwards from it. If the active scene is Scene_GameStart and
 * m_TutoDock is false, it sets mode, star system, difficulty, battle and coop, then requests
 * SCENE.Main; otherwise it requests SCENE.Dock.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameStart : MonoBehaviour
{
  private void Start()
  {
    if(SceneSelecter.I.GetCurrentSceneData().name == "Scene_GameStart")
    {
      if(!LocalDataMgr.I.m_TutorialData.m_TutoDock)
      {
        GameArchive.I.SetMode(MODE.Main);
        GameArchive.I.SetStarSystem(STAR_SYSTEM.Maqula);
        GameArchive.I.SetDifficulty(DIFFICULTY.SpaceTrucker);
        GameArchive.I.SetBattle(false);
        GameArchive.I.SetCoop(false);
        SceneSelecter.I.ChangeScene(SCENE.Main, 1);
      }
      else
      {
        SceneSelecter.I.ChangeScene(SCENE.Dock, 1);
      }
    }
  }
}
