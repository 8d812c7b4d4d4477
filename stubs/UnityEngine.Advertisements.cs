// Stand-in for the Unity Ads service (namespace UnityEngine.Advertisements): no video is fetched.
// A placement is ready once the service is initialised; showing it prints a line on standard
// output and reports that the video was watched to the end.
namespace UnityEngine.Advertisements {

public enum ShowResult { Failed, Skipped, Finished }

public class ShowOptions {
	public System.Action<ShowResult> resultCallback;
}

public static class Advertisement {
	static bool initialized;

	public static void Initialize(string gameId) { initialized = true; }
	public static bool IsReady(string placementId) { return initialized; }
	public static void Show(string placementId, ShowOptions options) {
		System.Console.WriteLine("video ad played: " + placementId);
		options.resultCallback(ShowResult.Finished);
	}
}
}
