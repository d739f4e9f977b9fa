using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

/// <summary>
/// The game's HTTP client (the system proxy setting applies). Each answer, the body or "Error" on any
/// failure, comes back on the game's thread in a later frame through a coroutine on a runner object
/// kept across scenes; HttpLoadingPanel is hidden before the callback runs.
/// </summary>
public class testHttp
{
	private static testHttp _instance;
	private const string noticeUrl = "http://cloudsave.example/app/notice";
	Runner runner;

	class Runner : MonoBehaviour
	{
	}

	public static testHttp GetInstance()
	{
		if (_instance == null)
		{
			_instance = new testHttp();
		}
		return _instance;
	}

	// Makes the runner, again after it was lost.
	public void Init()
	{
		if (runner)
			return;
		runner = new GameObject("testHttp").AddComponent<Runner>();
		UnityEngine.Object.DontDestroyOnLoad(runner.gameObject);
	}

	public void Post(string url, string formParams, Action<string> callback)
	{
		HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
		request.Content = new StringContent(formParams, Encoding.UTF8, "application/x-www-form-urlencoded");
		Send(request, callback);
	}

	// The notice list ({"status":0,"data":[{"title","content"}]}); on "Error" there is no callback.
	public void GetNotice(Action<JsonData> callback)
	{
		Send(new HttpRequestMessage(HttpMethod.Get, noticeUrl), delegate (string result)
		{
			if (!result.Equals("Error"))
				callback(JsonMapper.ToObject(result));
		});
	}

	void Send(HttpRequestMessage request, Action<string> callback)
	{
		Init();
		runner.StartCoroutine(Answer(Fetch(request), callback));
	}

	static async Task<string> Fetch(HttpRequestMessage request)
	{
		try
		{
			using (HttpClient client = new HttpClient())
			using (HttpResponseMessage response = await client.SendAsync(request))
				return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : "Error";
		}
		catch (Exception e)
		{
			Debug.Log("http error " + request.RequestUri + " " + e.Message);
			return "Error";
		}
	}

	static IEnumerator Answer(Task<string> task, Action<string> callback)
	{
		do
			yield return null;
		while (!task.IsCompleted);
		HttpLoadingPanel.GetInstance().Show(false);
		callback(task.Result);
	}
}
