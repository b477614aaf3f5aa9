// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: Time: the game clock, advanced by a fixed step at the end of each frame of EngineLoop.
using System.Diagnostics;
namespace UnityEngine
{
    public static class Time {
        internal const float step = 1f / 30f;
        static readonly Stopwatch s_real = Stopwatch.StartNew();
        static float s_levelLoad;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = step;
        public static float deltaTime { get { return step * timeScale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get { return step; } }
        public static float realtimeSinceStartup { get { return (float)s_real.Elapsed.TotalSeconds; } }
        public static float timeSinceLevelLoad { get { return time - s_levelLoad; } }
        public static int frameCount { get; internal set; }

        internal static void Advance() { time += deltaTime; unscaledTime += step; }
        internal static void LevelLoaded() { s_levelLoad = time; }
        internal static void Reset() { time = unscaledTime = s_levelLoad = 0; timeScale = 1f; fixedDeltaTime = step; frameCount = 0; }
    }
}
