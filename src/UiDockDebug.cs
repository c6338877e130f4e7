/*
 * Handlers for a debug panel's buttons. Opening the panel pauses game time through SelnobexTime
 * (scale 0) and closing it restores scale 1. The other handlers add cash, wipe saved data, hide
 * the debug button or reset purchases.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class UiDockDebug : MonoBehaviour
{
    [SerializeField]
    private GameObject m_MainPanel = null;
    [SerializeField]
    private CanvasGroup m_DebugButtonCanves = null;

    public void SwitchDebugPanel()
    {
        if (m_MainPanel.activeSelf)
        {
            m_MainPanel.SetActive(false);
            SelnobexTime.SetTimeScale(1.0f);
        }
        else
        {
            m_MainPanel.SetActive(true);
            SelnobexTime.SetTimeScale(0);
        }
    }
    public void DebugAddMoney()
    {
        GameArchive.I.GetLostCash(100000);
        DockFlow.I.UpdateCashText();
    }
    public void DebugDeleteData()
    {
        SoundMgr.I.StopBgm(1);
        // Storage is wiped before LoadPrefs so that the archive reloads empty values. Time scale
        // returns to 1 because the open panel had paused it.
        LocalDataMgr.I.DeleteAllLocalData();
        PlayerPrefs.DeleteAll();
        GameArchive.I.LoadPrefs();
        SelnobexTime.SetTimeScale(1.0f);
        SceneManager.LoadScene(CommonDefine.GetSceneString(SCENE.GameStart));
}
    public void UnVisibleDebugButton()
    {
        m_DebugButtonCanves.alpha = 0;
    }
    public void ResetPurchase()
    {
        GameArchive.I.ResetPurchase();
    }
}
