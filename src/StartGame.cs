/*
 * Boots the game by going straight to the loading scene, with Main set as the scene to load next.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    public ResDataBase resDataBase;

    void Start()
    {
        LoadNewScene();
    }

    public void LoadNewScene()
    {
        CommonLoadScene.nextSceneName = "Main";
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadScene");

        Debug.Log("讀取做事");
    }

}
