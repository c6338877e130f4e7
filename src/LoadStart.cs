/*
 * Waits one second after start, then loads the game-start scene asynchronously in a coroutine that
 * yields each frame until loading finishes. The default single mode replaces the current scene.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadStart : MonoBehaviour
{
    void Start()
    {
		DOVirtual.DelayedCall(1, () =>
		{
            StartCoroutine(LoadSceneAndWait("Scene_GameStart"));
        });
    }

    private IEnumerator LoadSceneAndWait(string _sceneName)
    {
        // シーンを非同期で読み込み
        var	loadSceneAsyncOperation = SceneManager.LoadSceneAsync(_sceneName);

        // シーンの読み込み完了まで次のフレームに進めないようにする
        while(!loadSceneAsyncOperation.isDone)
        {
            yield return null;
        }
    }
}
