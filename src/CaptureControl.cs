/*
 * Captures the main camera's view as a JPEG and lets the player share it with a typed caption.
 * Twitter sharing first fetches consumer credentials from the game server through WWWHelper, then
 * logs in with TwitterKit. It then uploads the image in 256 KB chunks with hand-signed OAuth 1.0a
 * requests: INIT, APPEND for each chunk, FINALIZE (repeated while processing_info is returned),
 * and finally a status update. Every reply arrives in the shared OnHttpRequest handler, which uses
 * twitterUploadState to decide the next request. Facebook sharing shows a notice popup, with
 * callbacks for the SDK's init, login and photo upload. After the first successful share on each
 * network, the server is told once, and a per-user flag is set from its reply.
 */
using Firebase.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Toast;
using TwitterKit.Unity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CaptureControl : MonoBehaviour
{
    /// <summary>
    /// Callback type for setOnClose; OnClickClose invokes it before the closing animation starts.
    /// </summary>
    public delegate void OnClose();

    public GameObject go_Popup;
    public GameObject go_Upload;
    public GameObject go_Logo;
    public Image im_Popup;
    public Image im_Capture;
    public Image im_Upload;
    public InputField if_Text;
    public Button bt_Refresh;
    public Button bt_TwitterSend;
    public Button bt_FacebookSend;
    public Text tx_Upload;
    public Text tx_TextCount;

    /// <summary>
    /// Shared WWWHelper singleton; it sends both game-server and Twitter requests, and all
    /// responses come back through OnHttpRequest.
    /// </summary>
    private WWWHelper wwwHelper;
    /// <summary>
    /// Fixed OAuth values; they go both into the signature base string and into the Authorization
    /// header, so both places always agree.
    /// </summary>
    private string st_OauthSignatureMethod = "HMAC-SHA1";
    private string st_OauthVersion = "1.0";
    /// <summary>
    /// Consumer key and secret stay null until the "TwitterData" server reply sets them in
    /// OnHttpRequest; TwitterAPI needs both, for the header and the signing key.
    /// </summary>
    private string st_OauthConsumerKey;
    private string st_OauthConsumerSecret;
    /// <summary>
    /// JPEG bytes of the latest capture from Snap; these are split into Twitter segments and
    /// attached whole to the Facebook photo upload.
    /// </summary>
    private byte[] bt_Capture;
    /// <summary>
    /// Index of the segment most recently sent. After the upload it keeps counting through FINALIZE
    /// and the status update, so it also drives the progress bar.
    /// </summary>
    private int it_TwitterSegmentIndex = 0;
    /// <summary>
    /// media_id returned by the INIT reply; every APPEND, FINALIZE and status request refers to it.
    /// </summary>
    private long lg_TwitterMediaID = 0;
    /// <summary>
    /// Set when the segment being sent is the last one, so the next successful APPEND reply
    /// triggers FINALIZE instead of another chunk.
    /// </summary>
    private bool bl_TwitterMediaUploadFinish = false;
    private AudioControl audioControl;

    private OnClose onClose;

    /// <summary>
    /// Tells OnHttpRequest which step an upload.json reply belongs to, since INIT, APPEND and
    /// FINALIZE all share one URL.
    /// </summary>
    private enum TwitterUploadState
    {
        Init = 0,
        Append = 1,
        Final = 2,
        Status = 3,
    }
    private TwitterUploadState twitterUploadState;

    /// <summary>
    /// Finds or creates the audio object, subscribes to HTTP replies, stretches this UI over the
    /// "UI" root, and takes the first capture straight away.
    /// </summary>
    void Start()
    {
        // Reuses an existing "Audio(Clone)" instance if one exists; otherwise it instantiates the
        // prefab, whose clone gets that name.
        GameObject go_Audio = GameObject.Find("Audio(Clone)");
        if (go_Audio == null)
        {
            go_Audio = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Audio"));
            audioControl = go_Audio.GetComponent<AudioControl>();
        }
        else
        {
            audioControl = go_Audio.GetComponent<AudioControl>();
        }

        wwwHelper = WWWHelper.Instance;
        // Paired with the unsubscribe in OnDestroy, so the singleton's event stops calling into
        // this component once it is destroyed.
        wwwHelper.OnHttpRequest += OnHttpRequest;

        transform.SetParent(GameObject.Find("UI").transform);
        // Zero offsets make the rect exactly match its anchor area within the new parent, and the
        // scale and position are reset after reparenting.
        GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        transform.localPosition = new Vector3(0, 0, 0);
        transform.localRotation = Quaternion.identity;

        if_Text.text = string.Empty;
        // Captures right away, so bt_Capture holds an image before any share button can be
        // pressed.
        Snap();
    }

    void OnDestroy()
    {
        // Removes the handler added in Start; without this, later replies to other screens would
        // still call this destroyed component.
        wwwHelper.OnHttpRequest -= OnHttpRequest;
    }

    void Update()
    {

    }

    public void setOnClose(OnClose onClose)
    {
        this.onClose = onClose;
    }

    /// <summary>
    /// Destroys the whole capture UI, which in turn runs OnDestroy and its unsubscribe.
    /// </summary>
    public void Close()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Notifies the registered listener first, then plays the click and fires the Animator's
    /// "Finish" trigger; the object itself is not destroyed here.
    /// </summary>
    public void OnClickClose()
    {
        if (onClose != null)
            onClose();

        audioControl.PlayButtonClick();
        GetComponent<Animator>().SetTrigger("Finish");
    }

    /// <summary>
    /// Renders the Main Camera into an off-screen texture at screen size, reads it back to the CPU,
    /// shows it as a sprite, and stores it as JPEG in bt_Capture.
    /// </summary>
    public void Snap()
    {
        audioControl.PlayButtonClick();
        // The popup backdrop is made transparent and hidden, and the logo shown, only while the
        // camera renders; the last lines reverse this.
        im_Popup.color = new Color(0f, 0f, 0f, 0f);
        go_Popup.SetActive(false);
        go_Logo.SetActive(true);

        int width = Screen.width;
        int height = Screen.height;
        // A 24-bit depth buffer lets the camera render its scene into this texture; the Texture2D
        // is RGB24 with no mipmaps, ready for JPEG encoding.
        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);
        Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        camera.targetTexture = renderTexture;
        camera.Render();
        // ReadPixels copies from whichever RenderTexture is active, so this must be set before the
        // read and reset to null afterwards, along with targetTexture, so the camera draws to the
        // screen again.
        RenderTexture.active = renderTexture;
        texture2D.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        texture2D.Apply();
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTexture);

        // The sprite uses a centre pivot and 100 pixels per unit; it covers the full capture.
        im_Capture.sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f), 100);
        // Encodes with the default JPEG quality; this byte count becomes total_bytes in the
        // Twitter INIT request.
        bt_Capture = texture2D.EncodeToJPG();
        im_Popup.color = new Color32(0, 0, 0, 200);
        go_Popup.SetActive(true);
        go_Logo.SetActive(false);
    }

    /// <summary>
    /// Shows a confirm popup; the upload only begins from its click action.
    /// </summary>
    public void OnClickTwitterUpload()
    {
        audioControl.PlayButtonClick();

        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
        obj.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "자랑하기", "트위터 연동이 되지 않으시는 분들은\r\n트위터 이름에 특수문자를 빼고\r\n다시 시도해주세요!", "확인");
        obj.GetComponent<PopupControl>().setOnClickAction(() =>
        {
            // Hides the share and refresh buttons and locks the caption while the upload runs;
            // each failure and success path below turns them back on.
            bt_Refresh.gameObject.SetActive(false);
            bt_TwitterSend.gameObject.SetActive(false);
            bt_FacebookSend.gameObject.SetActive(false);
            go_Upload.SetActive(true);
            tx_Upload.text = "트위터에 트윗 중";
            im_Upload.fillAmount = 0f;
            if_Text.interactable = false;

            TwitterKit.Unity.Twitter.AwakeInit();
            TwitterKit.Unity.Twitter.Init();

            WWWForm wwwForm = new WWWForm();
            // Asks the game server for the Twitter consumer key and secret; the reply is handled
            // under the "TwitterData" key in OnHttpRequest, which then logs in.
            wwwHelper.post("TwitterData", null, true, wwwForm);
        });
    }

    public void OnChangeTextCount()
    {
        // Shows the caption's current length in UTF-16 characters, which is the same count the 140
        // limit in TwitterLoginComplete checks.
        tx_TextCount.text = "글자 수 " + if_Text.text.Length;
    }

    /// <summary>
    /// Runs with a valid TwitterKit session, either directly from OnHttpRequest or as the login
    /// success callback.
    /// </summary>
    public void TwitterLoginComplete(TwitterSession session)
    {
        // A caption longer than 140 characters only shows a popup; the controls hidden by
        // OnClickTwitterUpload are not restored here.
        if (if_Text.text.Length > 140)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "트윗 실패", "140자 이내로 작성해주세요!", "확인");
        }
        else
        {
            // Resets the state machine so the first upload.json reply is read as the INIT result.
            twitterUploadState = TwitterUploadState.Init;
            SortedDictionary<string, string> sd_AddBaseStringParameters = new SortedDictionary<string, string>();
            sd_AddBaseStringParameters.Add("command", "INIT");
            // total_bytes is the full JPEG length; for example, a 600000-byte capture sends
            // "600000".
            sd_AddBaseStringParameters.Add("total_bytes", bt_Capture.Length + string.Empty);
            sd_AddBaseStringParameters.Add("media_type", "image/jpeg");
            StartCoroutine(TwitterAPI("https://upload.twitter.com/1.1/media/upload.json", "POST", sd_AddBaseStringParameters, session));
        }
    }

    /// <summary>
    /// Waits one second, then builds an OAuth 1.0a HMAC-SHA1 Authorization header for the given
    /// method and URL, and sends the request through WWWHelper. The reply then arrives in
    /// OnHttpRequest.
    /// </summary>
    IEnumerator TwitterAPI(string st_TwitterUrl, string st_Sort, SortedDictionary<string, string> sd_AddBaseStringParameters, TwitterSession session)
    {
        yield return new WaitForSeconds(1f);
        string st_OauthToken = session.authToken.token;
        string st_OauthTokenSecret = session.authToken.secret;
        // The nonce is Base64 of the local tick count written as a decimal string, so two calls
        // within the same tick would share a nonce.
        string st_OauthNonce = Convert.ToBase64String(new ASCIIEncoding().GetBytes(DateTime.Now.Ticks.ToString()));
        // Timestamp in whole seconds since the Unix epoch, in UTC, as OAuth expects.
        string st_OauthTimestamp = Convert.ToInt64((DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString();
        string st_NewUrl = st_TwitterUrl;
        // Holds the six oauth_ parameters plus the request parameters, sorted by key for the base
        // string. A request parameter with the same name as an oauth_ key makes Add throw.
        SortedDictionary<string, string> sd_BaseStringParameters = new SortedDictionary<string, string>();
        sd_BaseStringParameters.Add("oauth_consumer_key", st_OauthConsumerKey);
        sd_BaseStringParameters.Add("oauth_nonce", st_OauthNonce);
        sd_BaseStringParameters.Add("oauth_signature_method", st_OauthSignatureMethod);
        sd_BaseStringParameters.Add("oauth_timestamp", st_OauthTimestamp);
        sd_BaseStringParameters.Add("oauth_token", st_OauthToken);
        sd_BaseStringParameters.Add("oauth_version", st_OauthVersion);

        foreach (KeyValuePair<string, string> keyValuePair in sd_AddBaseStringParameters)
        {
            sd_BaseStringParameters.Add(keyValuePair.Key, keyValuePair.Value);
            // For GET, each parameter is also appended to the URL as a raw key=value pair, with
            // '?' before the first and '&' after that.
            if (st_Sort == "GET")
            {
                if (st_NewUrl.Contains("?") == false)
                {
                    st_NewUrl += "?";
                }
                else
                {
                    st_NewUrl += "&";
                }
                st_NewUrl += keyValuePair.Key + "=" + keyValuePair.Value;
            }
        }

        StringBuilder sb_BaseString = new StringBuilder();
        // Base string layout: METHOD&escaped-URL&escaped-parameter-string. The URL used is the one
        // without any query added for GET.
        sb_BaseString.Append(st_Sort + "&");
        sb_BaseString.Append(Uri.EscapeDataString(st_TwitterUrl) + "&");
        foreach (KeyValuePair<string, string> keyValuePair in sd_BaseStringParameters)
        {
            string st_Data = keyValuePair.Value;
            string st_Contents = string.Empty;
            string st_BaseString = string.Empty;
            // Escapes the value in slices of 16384 characters, so long values such as Base64 media
            // segments are handled piece by piece. Percent-encoding works one character at a time,
            // so the joined slices match escaping the whole value.
            for (int j = 0; j < st_Data.Length; j += 16384)
            {
                st_Contents += Uri.EscapeDataString(st_Data.Substring(j, j + 16384 < st_Data.Length ? 16384 : st_Data.Length - j));
            }
            // Each pair becomes key=escaped-value& and is then escaped again as part of the
            // parameter string. For example, "!" first becomes "%21" and then "%2521", while "="
            // and "&" become "%3D" and "%26".
            st_Contents = keyValuePair.Key + "=" + EncodeCharacters(st_Contents) + "&";
            for (int j = 0; j < st_Contents.Length; j += 16384)
            {
                st_BaseString += Uri.EscapeDataString(st_Contents.Substring(j, j + 16384 < st_Contents.Length ? 16384 : st_Contents.Length - j));
            }
            sb_BaseString.Append(st_BaseString);
        }
        // Every pair ends in an "&" that the second escape turned into "%26", so dropping the last
        // three characters removes the trailing separator.
        string st_FinalBaseString = sb_BaseString.ToString().Substring(0, sb_BaseString.Length - 3);

        // The signing key is consumer secret & token secret, each percent-encoded. Both must
        // already be set, or escaping a null secret throws.
        string st_SigningKey = EncodeCharacters(Uri.EscapeDataString(st_OauthConsumerSecret)) + "&" + EncodeCharacters(Uri.EscapeDataString(st_OauthTokenSecret));
        HMACSHA1 hasher = new HMACSHA1(new ASCIIEncoding().GetBytes(st_SigningKey));
        // HMAC-SHA1 of the ASCII base string, Base64-encoded; it is escaped once more when placed
        // in the header.
        string st_OauthSignature = Convert.ToBase64String(hasher.ComputeHash(new ASCIIEncoding().GetBytes(st_FinalBaseString)));

        System.Net.ServicePointManager.Expect100Continue = false;

        StringBuilder sb_Header = new StringBuilder();
        // Header values are quoted and comma-separated. The signature is the only entry that is
        // not in the base string.
        sb_Header.Append("OAuth ");
        sb_Header.Append("oauth_consumer_key=\"" + Uri.EscapeDataString(st_OauthConsumerKey) + "\", ");
        sb_Header.Append("oauth_nonce=\"" + Uri.EscapeDataString(st_OauthNonce) + "\", ");
        sb_Header.Append("oauth_signature=\"" + Uri.EscapeDataString(st_OauthSignature) + "\", ");
        sb_Header.Append("oauth_signature_method=\"" + Uri.EscapeDataString(st_OauthSignatureMethod) + "\", ");
        sb_Header.Append("oauth_timestamp=\"" + Uri.EscapeDataString(st_OauthTimestamp) + "\", ");
        sb_Header.Append("oauth_token=\"" + Uri.EscapeDataString(st_OauthToken) + "\", ");
        sb_Header.Append("oauth_version=\"" + Uri.EscapeDataString(st_OauthVersion) + "\"");
        Dictionary<string, string> dt_Header = new Dictionary<string, string>();
        dt_Header.Add("Authorization", sb_Header.ToString());
        if (st_Sort == "https://upload.twitter.com/1.1/media/upload.json")
        {
            dt_Header.Add("Content-Type", "multipart/form-data");
            if (twitterUploadState == TwitterUploadState.Append)
            {
                dt_Header.Add("Content-Transfer-Encoding", "base64");
            }
        }
        else
        {
            dt_Header.Add("Content-Type", "application/x-www-form-urlencoded;charset=UTF-8");
        }

        if (st_Sort == "GET")
        {
            wwwHelper.get(st_NewUrl, dt_Header);
        }
        else if (st_Sort == "POST")
        {
            // POST sends only the request parameters as form fields; the oauth_ values travel in
            // the Authorization header alone.
            WWWForm wwwForm = new WWWForm();
            foreach (KeyValuePair<string, string> keyValuePair in sd_AddBaseStringParameters)
            {
                wwwForm.AddField(keyValuePair.Key, keyValuePair.Value);
            }
            // The reply is matched in OnHttpRequest by this exact URL.
            wwwHelper.post(st_NewUrl, dt_Header, false, wwwForm);
        }
    }

    /// <summary>
    /// Percent-encodes ! ' ( ) * and , in text that has already been through Uri.EscapeDataString,
    /// so these marks always appear encoded in the signature input. The other characters are left
    /// as they are.
    /// </summary>
    private string EncodeCharacters(string data)
    {
        if (data.Contains("!"))
        {
            data = data.Replace("!", "%21");
        }
        if (data.Contains("'"))
        {
            data = data.Replace("'", "%27");
        }
        if (data.Contains("("))
        {
            data = data.Replace("(", "%28");
        }
        if (data.Contains(")"))
        {
            data = data.Replace(")", "%29");
        }
        if (data.Contains("*"))
        {
            data = data.Replace("*", "%2A");
        }
        if (data.Contains(","))
        {
            data = data.Replace(",", "%2C");
        }
        return data;
    }

    /// <summary>
    /// TwitterKit login failure: shows a popup with the API error message appended. The hidden
    /// controls are not restored here.
    /// </summary>
    public void LoginFailure(ApiError error)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
        obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "로그인 실패", "로그인에 실패하였습니다\r\n아이디와 비밀번호를 확인해주세요\r\n" + error.message, "확인");
    }

    public void OnClickFacebookUpload()
    {
        // Shows a popup saying Facebook posting is not available right now.
        audioControl.PlayButtonClick();

        bool a = false;
        if (a)
        {
            bt_Refresh.gameObject.SetActive(false);
            bt_TwitterSend.gameObject.SetActive(false);
            bt_FacebookSend.gameObject.SetActive(false);
            go_Upload.SetActive(true);
            tx_Upload.text = "페이스북에 피드 중";
            im_Upload.fillAmount = 0f;
            if_Text.interactable = false;

            if (!Facebook.Unity.FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                Facebook.Unity.FB.Init(InitCallback, OnHideUnity, null);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                Facebook.Unity.FB.ActivateApp();
                var perms = new List<string>() { "publish_actions" };
                Facebook.Unity.FB.LogInWithPublishPermissions(perms, AuthCallback);
            }
        }
        else
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "페이스북 피드", "페이스북 정책 변경으로\r\n당분간 피드가 되지 않습니다", "확인");
        }
    }

    /// <summary>
    /// Facebook SDK init callback. When initialised, it moves progress to 0.25 and requests a login
    /// with publish_actions; otherwise it restores the controls and shows a failure popup.
    /// </summary>
    private void InitCallback()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            im_Upload.fillAmount = 0.25f;
            // Signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
            // Continue with Facebook SDK
            var perms = new List<string>() { "publish_actions" };
            Facebook.Unity.FB.LogInWithPublishPermissions(perms, AuthCallback);
        }
        else
        {
            bt_Refresh.gameObject.SetActive(true);
            bt_TwitterSend.gameObject.SetActive(true);
            bt_FacebookSend.gameObject.SetActive(true);
            go_Upload.SetActive(false);
            if_Text.interactable = true;
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피드 실패", "페이스북 모듈 초기화 실패", "확인");
        }
    }

    /// <summary>
    /// Stops game time while the Facebook UI covers the game, and sets it back to normal speed when
    /// the game is shown again.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// After a successful login, moves progress to 0.5 and posts the caption plus the JPEG bytes as
    /// a multipart photo to me/photos. On login failure it restores the controls and shows a popup.
    /// </summary>
    private void AuthCallback(Facebook.Unity.ILoginResult result)
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            im_Upload.fillAmount = 0.5f;
            string str = string.Empty;
            foreach (string perm in result.AccessToken.Permissions)
            {
                str += " " + perm;
            }

            WWWForm formData = new WWWForm();
            formData.AddField("caption", if_Text.text);
            formData.AddBinaryData("image", bt_Capture, "DevilkingGoToWork.jpeg");

            Facebook.Unity.FB.API("me/photos", Facebook.Unity.HttpMethod.POST, UploadCallback, formData);
        }
        else
        {
            bt_Refresh.gameObject.SetActive(true);
            bt_TwitterSend.gameObject.SetActive(true);
            bt_FacebookSend.gameObject.SetActive(true);
            go_Upload.SetActive(false);
            if_Text.interactable = true;
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피드 실패", "페이스북에 로그인 실패", "확인");
        }
    }

    /// <summary>
    /// A null Error counts as success: progress fills, the controls return, and a done popup
    /// appears. Any error restores the controls and shows a failure popup.
    /// </summary>
    private void UploadCallback(Facebook.Unity.IGraphResult result)
    {
        if (result.Error == null)
        {
            im_Upload.fillAmount = 1f;
            bt_Refresh.gameObject.SetActive(true);
            bt_TwitterSend.gameObject.SetActive(true);
            bt_FacebookSend.gameObject.SetActive(true);
            go_Upload.SetActive(false);
            if_Text.interactable = true;

            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피드 완료", "페이스북에 피드 완료!", "확인");

            // The server is told only while the Facebook flag is still 0; its reply with
            // it_SNSSort 0 sets the flag in OnHttpRequest, so later shares skip this.
            if (SaveData.Instance().getUserData().it_UserFacebookUpload == 0)
            {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_SNSSort", "0");
                WWWHelper.Instance.post("SNSCaptureUpload", null, true, wwwForm);
            }

        }
        else
        {
            bt_Refresh.gameObject.SetActive(true);
            bt_TwitterSend.gameObject.SetActive(true);
            bt_FacebookSend.gameObject.SetActive(true);
            go_Upload.SetActive(false);
            if_Text.interactable = true;
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "피드 실패", "페이스북에 피드 실패", "확인");
        }
    }

    /// <summary>
    /// Routes every WWWHelper reply by its request key or URL: game-server keys first, then the
    /// Twitter upload endpoint, which is driven by twitterUploadState, then the status endpoint.
    /// </summary>
    private void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest)
    {
        if (st_Url == "TwitterData")
        {
            JObject obj = JObject.Parse(unityWebRequest.downloadHandler.text);
            // Only an OK code stores the credentials and continues; an existing TwitterKit session
            // skips the login screen.
            if (obj["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                st_OauthConsumerKey = (string)obj["Data"]["st_OauthConsumerKey"];
                st_OauthConsumerSecret = (string)obj["Data"]["st_OauthConsumerSecret"];
                TwitterSession twitterSession = TwitterKit.Unity.Twitter.Session;
                if (twitterSession == null)
                {
                    TwitterKit.Unity.Twitter.LogIn(TwitterLoginComplete, LoginFailure);
                }
                else
                {
                    TwitterLoginComplete(twitterSession);
                }
            }
            else if (obj["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
            }
        }
        else if (st_Url == "SNSCaptureUpload")
        {
            JObject obj = JObject.Parse(unityWebRequest.downloadHandler.text);
            if (obj["Header"]["Code"].ToString() == WWWHelper.OK)
            {
                // The server echoes the it_SNSSort that was sent (0 for Facebook, 1 for Twitter),
                // which decides which one-time upload flag is set.
                if ((int)obj["Data"]["it_SNSSort"] == 0)
                {
                    SaveData.Instance().getUserData().it_UserFacebookUpload = 1;
                }
                else if ((int)obj["Data"]["it_SNSSort"] == 1)
                {
                    SaveData.Instance().getUserData().it_UserTwitterUpload = 1;
                }
            }
            else if (obj["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS)
            {
            }
        }
        else if (st_Url.Split('&')[0] == "https://upload.twitter.com/1.1/media/upload.json")
        {
            // The INIT reply must contain media_id; no response code is checked here before the
            // first APPEND is built.
            if (twitterUploadState == TwitterUploadState.Init)
            {
                JObject obj = JObject.Parse(unityWebRequest.downloadHandler.text);
                lg_TwitterMediaID = (long)obj["media_id"];
                twitterUploadState = TwitterUploadState.Append;
                it_TwitterSegmentIndex = 0;
                bl_TwitterMediaUploadFinish = false;
                // Progress is (index+1) / (whole 256 KB chunks + 3). For a 600000-byte capture,
                // 600000/262144 is 2, so the denominator is 5. The bar then reads 0.2 here, 0.4
                // and 0.6 after the next two APPEND replies, 0.8 at FINALIZE and 1.0 after the
                // status update.
                im_Upload.fillAmount = (float)(it_TwitterSegmentIndex + 1) / ((bt_Capture.Length / 256 / 1024) + 3);

                byte[] bt_Segment = null;
                // A full 262144-byte segment is sent while more bytes remain beyond it. For 600000
                // bytes, segments 0 and 1 are full and segment 2 holds the last 75712 bytes, which
                // sets the finish flag.
                if (bt_Capture.Length > (it_TwitterSegmentIndex + 1) * 256 * 1024)
                {
                    bt_Segment = new byte[262144];
                    Array.Copy(bt_Capture, it_TwitterSegmentIndex * 256 * 1024, bt_Segment, 0, 262144);
                }
                else
                {
                    bl_TwitterMediaUploadFinish = true;
                    bt_Segment = new byte[bt_Capture.Length - (it_TwitterSegmentIndex * 256 * 1024)];
                    Array.Copy(bt_Capture, it_TwitterSegmentIndex * 256 * 1024, bt_Segment, 0, bt_Capture.Length - (it_TwitterSegmentIndex * 256 * 1024));
                }

                SortedDictionary<string, string> sd_AddBaseStringParameters = new SortedDictionary<string, string>();
                sd_AddBaseStringParameters.Add("command", "APPEND");
                sd_AddBaseStringParameters.Add("media_id", lg_TwitterMediaID + string.Empty);
                // Segment bytes are sent as Base64 text in media_data, so they also go through the
                // signature's base string.
                sd_AddBaseStringParameters.Add("media_data", Convert.ToBase64String(bt_Segment));
                sd_AddBaseStringParameters.Add("segment_index", it_TwitterSegmentIndex + string.Empty);
                StartCoroutine(TwitterAPI("https://upload.twitter.com/1.1/media/upload.json", "POST", sd_AddBaseStringParameters, TwitterKit.Unity.Twitter.Session));
            }
            else if (twitterUploadState == TwitterUploadState.Append)
            {
                // Any 2xx reply to an APPEND counts as success; anything else stops the upload,
                // restores the controls and shows a failure popup.
                if (unityWebRequest.responseCode / 100 == 2)
                {
                    if (bl_TwitterMediaUploadFinish)
                    {
                        twitterUploadState = TwitterUploadState.Final;
                        // The index keeps counting past the last segment, so the bar moves on for
                        // the FINALIZE step.
                        it_TwitterSegmentIndex++;
                        im_Upload.fillAmount = (float)(it_TwitterSegmentIndex + 1) / ((bt_Capture.Length / 256 / 1024) + 3);

                        SortedDictionary<string, string> sd_AddBaseStringParameters = new SortedDictionary<string, string>();
                        sd_AddBaseStringParameters.Add("command", "FINALIZE");
                        sd_AddBaseStringParameters.Add("media_id", lg_TwitterMediaID + string.Empty);
                        StartCoroutine(TwitterAPI("https://upload.twitter.com/1.1/media/upload.json", "POST", sd_AddBaseStringParameters, TwitterKit.Unity.Twitter.Session));
                    }
                    else
                    {
                        it_TwitterSegmentIndex++;
                        im_Upload.fillAmount = (float)(it_TwitterSegmentIndex + 1) / ((bt_Capture.Length / 256 / 1024) + 3);

                        byte[] bt_Segment = null;
                        if (bt_Capture.Length > (it_TwitterSegmentIndex + 1) * 256 * 1024)
                        {
                            bt_Segment = new byte[262144];
                            Array.Copy(bt_Capture, it_TwitterSegmentIndex * 256 * 1024, bt_Segment, 0, 262144);
                        }
                        else
                        {
                            bl_TwitterMediaUploadFinish = true;
                            bt_Segment = new byte[bt_Capture.Length - (it_TwitterSegmentIndex * 256 * 1024)];
                            Array.Copy(bt_Capture, it_TwitterSegmentIndex * 256 * 1024, bt_Segment, 0, bt_Capture.Length - (it_TwitterSegmentIndex * 256 * 1024));
                        }

                        SortedDictionary<string, string> sd_AddBaseStringParameters = new SortedDictionary<string, string>();
                        sd_AddBaseStringParameters.Add("command", "APPEND");
                        sd_AddBaseStringParameters.Add("media_id", lg_TwitterMediaID + string.Empty);
                        sd_AddBaseStringParameters.Add("media_data", Convert.ToBase64String(bt_Segment));
                        sd_AddBaseStringParameters.Add("segment_index", it_TwitterSegmentIndex + string.Empty);
                        StartCoroutine(TwitterAPI("https://upload.twitter.com/1.1/media/upload.json", "POST", sd_AddBaseStringParameters, TwitterKit.Unity.Twitter.Session));
                    }
                }
                else
                {
                    bt_Refresh.gameObject.SetActive(true);
                    bt_TwitterSend.gameObject.SetActive(true);
                    bt_FacebookSend.gameObject.SetActive(true);
                    go_Upload.SetActive(false);
                    if_Text.interactable = true;
                    GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
                    obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "트윗 실패", "트위터에 트윗 실패", "확인");
                }
            }
            else if (twitterUploadState == TwitterUploadState.Final)
            {
                JObject obj = JObject.Parse(unityWebRequest.downloadHandler.text);
                JToken jToken;
                // When processing_info is present, the state stays Final and FINALIZE is sent
                // again after check_after_secs, by TwitterCheckAfterTime. Each reply is judged the
                // same way until it is absent.
                if (obj.TryGetValue("processing_info", out jToken))
                {
                    StartCoroutine(TwitterCheckAfterTime((int)jToken["check_after_secs"]));
                }
                else
                {
                    // Once media is ready, the caption is posted as a status with the single
                    // media_id attached.
                    twitterUploadState = TwitterUploadState.Status;
                    SortedDictionary<string, string> sd_AddBaseStringParameters = new SortedDictionary<string, string>();
                    sd_AddBaseStringParameters.Add("status", if_Text.text);
                    sd_AddBaseStringParameters.Add("media_ids", lg_TwitterMediaID + string.Empty);
                    StartCoroutine(TwitterAPI("https://api.twitter.com/1.1/statuses/update.json", "POST", sd_AddBaseStringParameters, TwitterKit.Unity.Twitter.Session));
                }
            }
        }
        else if (st_Url.Split('?')[0] == "https://api.twitter.com/1.1/statuses/update.json")
        {
            // Only a 2xx reply is treated as a posted tweet; anything else restores the controls
            // and shows the failure popup.
            if (unityWebRequest.responseCode / 100 != 2)
            {
                bt_Refresh.gameObject.SetActive(true);
                bt_TwitterSend.gameObject.SetActive(true);
                bt_FacebookSend.gameObject.SetActive(true);
                go_Upload.SetActive(false);
                if_Text.interactable = true;
                GameObject go_FailPopup = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
                go_FailPopup.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "트윗 실패", "트위터에 트윗 실패", "확인");
                return;
            }
            // The last index step brings the bar to 1.0. The upload label is reset to its starting
            // text for the next attempt.
            it_TwitterSegmentIndex++;
            im_Upload.fillAmount = (float)(it_TwitterSegmentIndex + 1) / ((bt_Capture.Length / 256 / 1024) + 3);
            bt_Refresh.gameObject.SetActive(true);
            bt_TwitterSend.gameObject.SetActive(true);
            bt_FacebookSend.gameObject.SetActive(true);
            go_Upload.SetActive(false);
            tx_Upload.text = "트위터에 트윗 중";
            if_Text.interactable = true;

            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/UIs/Popup"));
            obj.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "트윗 완료", "트위터에 트윗 완료!", "확인");

            // Same one-time report as Facebook, with it_SNSSort 1, so OnHttpRequest sets the
            // Twitter flag from the server's reply.
            if (SaveData.Instance().getUserData().it_UserTwitterUpload == 0)
            {
                WWWForm wwwForm = new WWWForm();
                wwwForm.AddField("it_SNSSort", "1");
                WWWHelper.Instance.post("SNSCaptureUpload", null, true, wwwForm);
            }
        }
    }

    /// <summary>
    /// Waits the number of seconds the server asked for, then sends FINALIZE again for the same
    /// media_id; the state stays Final, so the reply is handled the same way.
    /// </summary>
    IEnumerator TwitterCheckAfterTime(int it_Time)
    {
        yield return new WaitForSeconds(it_Time);
        SortedDictionary<string, string> sd_AddBaseStringParameters = new SortedDictionary<string, string>();
        sd_AddBaseStringParameters.Add("command", "FINALIZE");
        sd_AddBaseStringParameters.Add("media_id", lg_TwitterMediaID + string.Empty);
        StartCoroutine(TwitterAPI("https://upload.twitter.com/1.1/media/upload.json", "POST", sd_AddBaseStringParameters, TwitterKit.Unity.Twitter.Session));
    }
}
