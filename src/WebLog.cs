/*
 * Posts analytics events as JSON to a fixed web endpoint. A single component, found in the scene
 * or created on first use of instance, runs the requests and is kept across scene loads. Run and
 * DeadZone turn their arguments into name/value pairs, post builds a JSON object from them, and
 * coPost sends it as the form field data.
 */
using UnityEngine;
using System.Collections;

public class WebLog : MonoBehaviour
{
	static WebLog self;

	public static string APP = "3x1";
	public static string ID = string.Empty;

	private static string url = "http://weblog.example/apps/WebLog/log.php";

	public static WebLog instance
	{
		get
		{
			// The lookup and init happen only while no instance is cached; OnApplicationQuit
			// clears the cache.
			if (null == self)
			{
				self = FindObjectOfType(typeof(WebLog)) as WebLog;

				if (null == self)
				{
					// 미리 생성된 인스턴스가 없다면, 새로이 생성해준다
					self = new GameObject("WebLog", typeof(WebLog)).GetComponent<WebLog>();
				}

				self.init();
			}

			return self;
		}
	}

	void OnApplicationQuit()
	{
		self = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public class Property
	{
		public string name;
		public string val;
		
		public Property(string name, string val)
		{
			this.name = name;
			this.val = val;
		}
	}

	void init()
	{
	}

	public static void Run(string gameName, string userID, string data, int version, System.Action<string> onComplete = null)
	{
		// All values are sent as strings. A null or empty data becomes an empty string, and a
		// missing callback falls back to the empty onComplete.
		instance.post(new Property[] { 
			new Property("action", "Run"),
			new Property("app", gameName),
			new Property("id", userID),
			new Property("data", string.IsNullOrEmpty(data) ? string.Empty : data),
			new Property("version", version.ToString()),
				
			}, onComplete == null ? instance.onComplete : onComplete);
	}

	public static void DeadZone(string gameName, string userID, int level, int deadCount, int version, System.Action<string> onComplete = null)
	{

		instance.post(new Property[] { 
			new Property("action", "DeadZone"),
			new Property("app", gameName),
			new Property("id", userID),
			new Property("level", level.ToString()),
			new Property("deadCount", deadCount.ToString()),
			new Property("version", version.ToString()),
				
			}, onComplete == null ? instance.onComplete : onComplete);
	}

	void onComplete(string result)
	{

	}


	void post(Property[] properties, System.Action<string> onComplete)
	{
		SimpleJson.JSONObject jo = new SimpleJson.JSONObject();

		if (properties != null)
		{
			foreach (Property p in properties)
			{
				jo.Add(p.name, p.val);
			}
		}

		StartCoroutine(coPost(url, jo.ToString(), onComplete));
	}

	IEnumerator coPost(string URL, string data, System.Action<string> onComplete)//도메인(URL) 과 값 전송(data)
	{
		WWWForm wForm = new WWWForm();
		wForm.AddField("data", data);
		// The using block disposes the request once the response or error has arrived.
		using (WWW www = new WWW(URL, wForm))//입력된 URL로 값을 보낸다.
		{
			yield return www;

			if (www.error == null)
			{
				if (onComplete != null)
					onComplete(www.text);
			}
			else // 전송 과정에서 에러가 발생했을 경우
			{
				Log.Error(www.error.ToString());

				if (onComplete != null)
					onComplete(www.text);
			}
		}
	}
}
