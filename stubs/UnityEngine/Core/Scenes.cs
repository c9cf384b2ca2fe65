// Part of the stand-in for the Unity engine: SceneManager (a load destroys every object, then EngineHost.SceneBuilder builds the scene at the end of the frame) and Profiler.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestScene();
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler { }
}
