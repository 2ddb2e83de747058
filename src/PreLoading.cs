/*
 * Loads a scene through Addressables without activating it, then runs a short camera transition
 * before switching to it. The Start coroutine waits for the load and for minimumTime, counted from
 * when loading began, and then sets phase 1. Update then walks the phases in order. It fades the
 * camera background to white and turns the effect off, fades back to black, activates the loaded
 * scene once, and then idles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

public class PreLoading : MonoBehaviour
{
    [Tooltip("轉場效果最少要播幾秒")]
    [Range(0f, 8f)]
    [SerializeField]
    private float minimumTime = 2f;
    public new Camera camera;
    public GameObject effect;

    public AssetReference loadingScreenScene;

    AsyncOperationHandle<SceneInstance> loadHandler;
    float currentColor;
    private float smoothTimeToWhite = 0.3f;
    private float smoothTimeToBlack = 0.1f;
    float velocity;
    int phase = 0;
    IEnumerator Start()
    {
        // Passing false keeps the scene loaded but inactive until ActivateAsync is called in phase
        // 3.
        loadHandler = Addressables.LoadSceneAsync(loadingScreenScene.RuntimeKey, LoadSceneMode.Single, false);

        var timeStartLoading = Time.time;
        
        while (!loadHandler.IsDone)
        {
            yield return null;
        }

        // Load time counts toward the minimum: a 0.5 s load with minimumTime 2 waits 1.5 s more.
        while (Time.time - timeStartLoading < minimumTime)
        {
            yield return null;
        }

        phase = 1;
    }

    void Update()
    {
        switch (phase)
        {
            default:
                break;
            case 0:
                break;
            case 1:
                currentColor = Mathf.SmoothDamp(currentColor, 1, ref velocity, smoothTimeToWhite);
                if (Mathf.Abs(currentColor - 1) < 0.01f)
                {
                    currentColor = 1;
                    phase = 2;
                    effect.SetActive(false);
                }
                camera.backgroundColor = new Color(currentColor, currentColor, currentColor);
                break;
            case 2:
                currentColor = Mathf.SmoothDamp(currentColor, 0, ref velocity, smoothTimeToBlack);
                if (Mathf.Abs(currentColor) < 0.01f)
                {
                    currentColor = 0;
                    phase = 3;
                }
                camera.backgroundColor = new Color(currentColor, currentColor, currentColor);
                break;
            case 3:
                // The phase advances before activation, so ActivateAsync is requested only once.
                phase = 4;
                loadHandler.Result.ActivateAsync();
                break;
            case 4:
                break;
        }
    }
}
