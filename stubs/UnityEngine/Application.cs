// Stand-in for Unity's engine: Application, scenes by build index (registered by the host), level loading and quitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static int loadedLevel { get; internal set; }

        // Host API: the builder that makes scene `index` (what the editor's scene file holds in Unity).
        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        internal static Action SceneBuilder(int index)
        {
            Action build;
            return scenes.TryGetValue(index, out build) ? build : null;
        }

        public static void LoadLevel(int index)
        {
            Engine.RequestLevel(index);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }
}
