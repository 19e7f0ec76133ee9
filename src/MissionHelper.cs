/*
 * Sends tracking events over HTTP through HttpHelper. GetInstance picks the endpoint from isDev on
 * every call and creates the singleton on the first call. sendAchivement posts the account, the
 * package name and the achievement id under the achievement request id. The response handler logs
 * errors.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionHelper : MonoBehaviour
{
    private static MissionHelper _instance;
    private static string url;

	private static bool isDev = false;



	const int POST_GAMECOUNT = 1;
	const int POST_PLAYTIME = 2;
	const int POST_ACHIVEMENT = 3;
	const int POST_SCORE = 4;

	const string OP_URL = "http://track.example:2988/track/event";
	const string DEV_URL = "http://track-dev.example:2988/track/event";

	public static MissionHelper GetInstance()
    {
		if (isDev) {
			url = DEV_URL;
		} else {
			url = OP_URL;
		}

		// The response handler is subscribed only when the instance is created, so repeated
		// GetInstance calls add no duplicate subscriptions.
		if (_instance == null)
		{
			_instance = new GameObject ("MissionHelper").AddComponent<MissionHelper> ();
			var httpRequestHandler = HttpHelper.Instance;
			httpRequestHandler.OnHttpRequest += _instance.OnHttpResponce;
		}
		return _instance;
	}

    /// <summary>
    /// url is assigned only inside GetInstance, so the instance has to be obtained through it
    /// before sending.
    /// </summary>
    public void sendAchivement(string accountId, string packageName, string achiveId)
    {
		HttpHelper httpRequestHandler = HttpHelper.Instance;
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add ("account", accountId);
		param.Add ("packagename", packageName);
		param.Add ("eventType", "achievement");
		param.Add ("achievementid", achiveId);

		httpRequestHandler.post (POST_ACHIVEMENT, url, param);
    }

	private void OnHttpResponce(int id, WWW www)
	{
		if (www.error != null) {
			Debug.Log("[Error] " + www.error);
			return;
		}

		switch (id) {
		case POST_GAMECOUNT:
			
			break;
		case POST_PLAYTIME:
			
			break;
		case POST_ACHIVEMENT:
			break;
		case POST_SCORE:
			break;
		}
	}


}
