/*
 * Sends form POSTs and GETs to the game server as coroutines on a single component that is created
 * on first use and kept across scene loads. Every response is reported to all OnHttpRequest
 * subscribers under the name the caller passed in. Relative names are joined to the base URL from
 * GAME_SERVER_URL, which falls back to localhost:8080 when unset, while names starting with "http"
 * are sent unchanged. Requests that got no HTTP response at all are only logged, so subscribers
 * never hear of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 서버 통신
/// 요청 이름은 서버 주소 + 이름으로, http 주소는 그대로 보낸다
/// 응답이 오면 OnHttpRequest(st_Url, unityWebRequest) 로 모든 구독자에게 알린다
/// </summary>
public class WWWHelper : MonoBehaviour
{
    /// <summary>
    /// Status strings that subscribers compare with the Header Code field of a response body.
    /// </summary>
    public static string OK = "OK";
    public static string FAIL = "FAIL";
    public static string ERROR = "ERROR";
    public static string ALREADY = "ALREADY";
    public static string LACK = "LACK";
    public static string FULL = "FULL";
    public static string NOT_EXISTS = "NOT EXISTS";
    public static string DUPLICATED = "DUPLICATED";
    public static string NO_REGISTRATION = "NO REGISTRATION";
    public static string SIGN_OUT = "SIGN OUT";
    public static string TERM_CHECK = "TERM CHECK";
    public static string OVERTIME_TOKEN = "OVERTIME TOKEN";

    /// <summary>
    /// st_Url is the name given to post or get, not the resolved address, so subscribers can match
    /// on short names such as "FriendList".
    /// </summary>
    public delegate void HttpRequest(string st_Url, UnityWebRequest unityWebRequest);
    public event HttpRequest OnHttpRequest;

    static private WWWHelper wwwHelper;

    /// <summary>
    /// 싱글톤
    /// </summary>
    public static WWWHelper Instance
    {
        get
        {
            // The first access creates the object and DontDestroyOnLoad keeps it alive, so later
            // scenes subscribe to this same instance.
            if (wwwHelper == null)
            {
                GameObject go_WWWHelper = new GameObject("WWWHelper");
                wwwHelper = go_WWWHelper.AddComponent<WWWHelper>();
                DontDestroyOnLoad(go_WWWHelper);
            }

            return wwwHelper;
        }
    }

    /// <summary>
    /// 서버 주소 (설정 GAME_SERVER_URL)
    /// </summary>
    private string getUrl(string st_Url)
    {
        // Anything starting with "http", including "https", is treated as a full address.
        if (st_Url.StartsWith("http"))
            return st_Url;

        string st_ServerUrl = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (string.IsNullOrEmpty(st_ServerUrl))
            st_ServerUrl = "http://localhost:8080/";

        return st_ServerUrl.TrimEnd('/') + "/" + st_Url;
    }

    /// <summary>
    /// POST, bl_Token 이면 유저 토큰을 st_UserToken 필드로 함께 보낸다
    /// </summary>
    public void post(string st_Url, Dictionary<string, string> dt_Header, bool bl_Token = true, WWWForm form = null)
    {
        if (form == null)
            form = new WWWForm();

        // The token field is added to the caller's own form, after any fields the caller already
        // set.
        if (bl_Token)
            form.AddField("st_UserToken", SaveData.Instance().getUserToken());

        StartCoroutine(Send(st_Url, dt_Header, UnityWebRequest.Post(getUrl(st_Url), form)));
    }

    /// <summary>
    /// GET
    /// </summary>
    public void get(string st_Url, Dictionary<string, string> dt_Header)
    {
        StartCoroutine(Send(st_Url, dt_Header, UnityWebRequest.Get(getUrl(st_Url))));
    }

    private IEnumerator Send(string st_Url, Dictionary<string, string> dt_Header, UnityWebRequest unityWebRequest)
    {
        if (dt_Header != null)
        {
            foreach (KeyValuePair<string, string> keyValuePair in dt_Header)
            {
                unityWebRequest.SetRequestHeader(keyValuePair.Key, keyValuePair.Value);
            }
        }

        yield return unityWebRequest.SendWebRequest();

        // 연결 실패 (응답 없음)
        if (unityWebRequest.responseCode == 0)
        {
            Debug.Log("WWWHelper " + st_Url + " : " + unityWebRequest.error);
            yield break;
        }

        // Each subscriber hears every response from every caller, so each one must filter by
        // st_Url.
        if (OnHttpRequest != null)
        {
            OnHttpRequest(st_Url, unityWebRequest);
        }
    }
}
