/*
 * Scene-flow tests: each registered builder makes a scene's objects when SceneManager loads it by
 * name, and a sceneLoaded handler records the order of the scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class BootTests : EngineFixture
    {
        [Fact]
        public void BootPathGoesFromTheFirstSceneThroughLoadSceneToMain()
        {
            var order = new List<string>();
            Engine.RegisterScene("Start", () => new GameObject("StartGame", typeof(StartGame)));
            Engine.RegisterScene("LoadScene", () =>
            {
                // This runs before sceneLoaded fires for LoadScene, so this entry comes first;
                // nextSceneName is Main here though the test cleared it.
                order.Add("LoadScene loads with nextSceneName=" + CommonLoadScene.nextSceneName);
                new GameObject("CommonLoadScene", typeof(CommonLoadScene));
            });
            SceneManager.sceneLoaded += OnLoaded;
            try
            {
                CommonLoadScene.nextSceneName = null;
                SceneManager.LoadScene("Start");

                Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Main", 60));
            }
            finally
            {
                SceneManager.sceneLoaded -= OnLoaded;
            }
            Assert.Equal(new[] { "Start", "LoadScene loads with nextSceneName=Main", "LoadScene", "Main" }, order);
            // The loader's object does not survive into Main.
            Assert.Null(GameObject.Find("CommonLoadScene"));

            // The handler is removed in finally, so it records nothing after this test.
            void OnLoaded(Scene scene, LoadSceneMode mode) { order.Add(scene.name); }
        }

        [Fact]
        public void LoadSceneWithoutANextSceneNameStaysThere()
        {
            Engine.RegisterScene("LoadScene", () => new GameObject("CommonLoadScene", typeof(CommonLoadScene)));
            // An empty next name leaves the loader where it is for all 30 frames.
            CommonLoadScene.nextSceneName = "";
            SceneManager.LoadScene("LoadScene");

            Engine.Run(30);

            Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
        }
    }
}
