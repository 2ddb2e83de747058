using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits in the "LoadScene" scene: loads the scene named by nextSceneName in the background and
/// switches to it once it is ready.
/// </summary>
public class CommonLoadScene : MonoBehaviour
{
    /// <summary>
    /// 要前往的場景名稱，必須在讀取LoadScene之前設定
    /// </summary>
    public static string nextSceneName;

    IEnumerator Start()
    {
        if (string.IsNullOrEmpty(nextSceneName))
        {
            Debug.LogError("沒有設定 nextSceneName，無法讀取場景");
            yield break;
        }

        Debug.Log("讀取場景:" + nextSceneName);

        // The scene loads without activating; loading stops at progress 0.9 until activation is
        // allowed, which then replaces this scene.
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(nextSceneName);
        asyncOperation.allowSceneActivation = false;

        while (!asyncOperation.isDone && asyncOperation.progress < 0.9f)
        {
            yield return null;
        }

        //讀取完成，切換場景
        asyncOperation.allowSceneActivation = true;
    }
}
