// Stand-in for the Unity engine's scene loading (not the engine itself); the host registers how each
// scene is built.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string activeScene;

        //Destroy every object of the current scene, then build the named one; input actions stay
        //enabled until their owner disables them
        public static void LoadScene(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Console.WriteLine("Scene '" + sceneName + "' is not in the build settings");
                return;
            }
            foreach (GameObject gameObject in Engine.scene.ToArray())
            {
                Object.Destroy(gameObject);
            }
            activeScene = sceneName;
            scenes[sceneName]();
        }
    }
}
