/*
 * Sends form POST requests, each in its own coroutine, and raises OnHttpRequest with the caller's
 * id and the finished WWW once it completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// WWW 폼 POST 요청. 완료(성공/실패)되면 OnHttpRequest 발생
/// </summary>
public class HttpHelper : MonoBehaviour
{
	public delegate void HttpRequestHandler(int id, WWW www);

	public event HttpRequestHandler OnHttpRequest;

	private static HttpHelper instance;

	/// <summary>
	/// 씬에 없으면 생성
	/// </summary>
	public static HttpHelper Instance {
		get {
			if (instance == null) {
				instance = new GameObject("HttpHelper").AddComponent<HttpHelper>();
			}
			return instance;
		}
	}

	private void Awake() {
		// A component already placed in the scene becomes the instance, so the getter builds one
		// only when none has awoken.
		HttpHelper.instance = this;
	}

	public void post(int id, string url, Dictionary<string, string> fields) {
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> field in fields) {
			form.AddField(field.Key, field.Value);
		}
		StartCoroutine(this.Request(id, new WWW(url, form)));
	}

	private IEnumerator Request(int id, WWW www) {
		yield return www;
		if (this.OnHttpRequest != null) {
			// The id is passed back unchanged, so one handler can tell several pending requests
			// apart.
			this.OnHttpRequest(id, www);
		}
	}
}
