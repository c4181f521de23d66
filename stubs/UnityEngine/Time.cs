// Stand-in for Unity's Time: advanced by the host's fixed step; deltaTime is scaled, realtimeSinceStartup is not.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = value < 0 ? 0 : value; }
        internal static void Advance(float step) { frameCount++; realtimeSinceStartup += step; deltaTime = step * scale; time += deltaTime; }
        internal static void Clear() { scale = 1; deltaTime = time = realtimeSinceStartup = 0; frameCount = 0; }
    }
}
