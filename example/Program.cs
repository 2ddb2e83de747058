// The start: plays Unity's part as the host. It registers the scenes of the boot path with the engine stand-in,
// loads the first scene and runs frames, printing the log, until the game reaches its main scene "Main".
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    const string FirstScene = "Start";
    const int FrameLimit = 600;

    static int Main()
    {
        // The first scene holds one GameObject with StartGame; "LoadScene" holds the game's CommonLoadScene.
        // "Main" is the game's main scene, which is not part of this folder: it loads empty.
        Engine.RegisterScene(FirstScene, () => new GameObject("StartGame", typeof(StartGame)));
        Engine.RegisterScene("LoadScene", () => new GameObject("CommonLoadScene", typeof(CommonLoadScene)));
        SceneManager.LoadScene(FirstScene);

        bool reached = Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Main", FrameLimit);
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
        return reached ? 0 : 1;
    }
}
