/*
 * Runs startup as a coroutine. It waits for the resource database to finish loading, loads the
 * main scene without activating it while showing progress on the full cover, and activates the
 * scene once the cover allows leaving the loading page.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    public AssetReference mainScene;
    public UIFullCover uiFullCover;
    public ResDataBase resDataBase;

    private AsyncOperationHandle<SceneInstance> loadHandler;

    IEnumerator Start()
    {
        resDataBase.AddressableLoad();
        while (!resDataBase.loadingIsDone)
        {
            yield return null;
        }
        loadHandler = Addressables.LoadSceneAsync(mainScene.RuntimeKey, LoadSceneMode.Single, false);
        uiFullCover.SetDebugStateString("MxMM_Connecting...");
        while (!loadHandler.IsDone)
        {
            // PercentComplete runs from 0 to 1, so 0.5 shows as 50%.
            uiFullCover.SetDebugStateValue(loadHandler.PercentComplete * 100 + "%");
            yield return null;
        }
        uiFullCover.SetDebugStateValue("100%");
        uiFullCover.SetTargetPersent(1f);
        while (!uiFullCover.CanExitLoadingPage())
        {
            yield return null;
        }
        loadHandler.Result.ActivateAsync();
    }
}
