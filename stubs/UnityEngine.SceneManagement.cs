// A stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement), not the real
// engine: the start registers a builder for each scene index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static readonly List<Action> builders = new List<Action>();
        private static int pending = -1;
        private static int active = -1;

        public static int sceneCountInBuildSettings => builders.Count;

        public static void Register(Action builder)
        {
            builders.Add(builder);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        // Destroys the scene's objects, builds the pending scene whole, then wakes it.
        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            active = pending;
            pending = -1;
            PlayerLoop.Clear();
            PlayerLoop.loading = true;
            builders[active]();
            PlayerLoop.loading = false;
            PlayerLoop.objects.ToList().ForEach(PlayerLoop.Wake);
        }
    }
}
