// Stand-in for the Unity engine: WWW and WWWForm, a real HTTP request through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>Starts the request (a form-urlencoded POST) when made; a coroutine may yield it until done.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;

		public string url { get; private set; }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Send(new FormUrlEncodedContent(form.fields));
		}

		async Task Send(HttpContent content)
		{
			try
			{
				using (var resp = await client.PostAsync(url, content))
				{
					if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
		}

		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>Null on success; the failure or the non-2xx status otherwise.</summary>
		public string error { get; private set; }
	}
}
