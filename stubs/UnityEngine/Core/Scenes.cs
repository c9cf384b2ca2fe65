// Part of the stand-in for the Unity engine: SceneManager (a load destroys every object, then EngineHost.SceneBuilder builds the scene at the end of the frame) and Profiler.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestScene(sceneBuildIndex, EngineHost.sceneName);
		public static void LoadScene(string sceneName) => EngineHost.RequestScene(EngineHost.sceneIndex, sceneName);
		public static Scene GetActiveScene() => new Scene { buildIndex = EngineHost.sceneIndex, name = EngineHost.sceneName };
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler { }
}
