/*
 * Runs the loading scene, which takes a player from launch to the Main or Intro scene. In a build
 * it waits for a Firebase push token, signs in through Google Play Games to get a player id, posts
 * LoginTermCheck, and OnHttpRequest reacts to the server's Header.Code by showing the sign-up,
 * name, terms or sign-out panels or by posting Loading_v2. A successful Loading_v2 stores the user
 * data and loads the next scene. In the editor it skips straight to Loading_v2. The static token,
 * player id and state outlive scene reloads, so reloading "Loading" skips the token wait and the
 * Google sign-in.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Firebase.Messaging;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

/*
 it_UserDevice
    0 : Android
*/

public class LoadingManager : MonoBehaviour
{
    /// <summary>
    /// Login stage of the flow. It is written at each step, but only OnTokenReceived reads it, to
    /// act only while waiting for the push token.
    /// </summary>
    private enum State
    {
        Start,
        FCMRegistration,
        GooglePlayLogin,
        Login,
        Loading
    }

    /// <summary>
    /// Static, so it survives reloads of this scene. Null means no token has arrived yet, and Start
    /// uses that to choose between waiting for Firebase and calling LoginGPGS at once.
    /// </summary>
    private static string st_UserFCMToken = null;

    /// <summary>
    /// Panels that OnHttpRequest and the click handlers turn on and off according to the server's
    /// response codes.
    /// </summary>
    public GameObject go_SignUp;
    public GameObject go_DevilkingNameSet;
    public GameObject go_Dark;
    public GameObject go_TermChange;
    public GameObject go_SignOut;

    public Button bt_NameSet;

    public Text tx_Loading;
    public Text tx_DuplicateName;
    public Text tx_DevilkingName;
    public Text tx_OpenBeta;
    public Text tx_UserDevilkingName;
    public Text tx_SignOutReason;

    public Image im_Loading;
    public Toggle tg_Agree;

    private WWWHelper wwwHelper;
    /// <summary>
    /// Static cache of the Google Play player id. Once set, LoginGPGS posts LoginTermCheck without
    /// authenticating again.
    /// </summary>
    private static string st_UserPlayerId;
    private AudioControl audioControl;

    /// <summary>
    /// Static like the token, so after a reload it keeps whatever stage was last reached.
    /// </summary>
    private static State currentState = State.Start;

    private void Awake()
    {
        // Builds a default configuration and activates Play Games as the Social platform, so
        // Social.localUser.Authenticate in LoginGPGS goes through it. Any session still signed in
        // is signed out first.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        if(PlayGamesPlatform.Instance.IsAuthenticated()){
            PlayGamesPlatform.Instance.SignOut();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        tx_OpenBeta.text = "OpenBeta v0.0.65";

        // Looks up the audio object by the name Unity gives an instantiated prefab. It creates
        // one, and calls DontDestory on it, only when no such object exists.
        GameObject go = GameObject.Find("Audio(Clone)");

        if(go == null){
            go = Instantiate(Resources.Load("Prefabs/UIs/Audio")) as GameObject;
            audioControl = go.GetComponent<AudioControl>();
            audioControl.DontDestory();
        }else{
            audioControl = go.GetComponent<AudioControl>();
        }

        // Skips restarting the loading music when it is already the current clip, for example
        // after returning to this scene.
        if(audioControl.getBaseAudioClip() != Params.AudioClip.Loading)
            audioControl.PlayBGM(Params.AudioClip.Loading);

        wwwHelper = WWWHelper.Instance;
        // Subscribes to every HTTP response, and OnDestroy removes the handler. Responses are told
        // apart by endpoint name in OnHttpRequest.
        wwwHelper.OnHttpRequest += OnHttpRequest;

        // Clears push data left from before. OnMessageReceived writes this key again whenever a
        // message arrives.
        if(PlayerPrefs.HasKey("st_PushData")){
            PlayerPrefs.DeleteKey("st_PushData");
        }

        // In the editor it writes a fixed user token and posts Loading_v2 directly, bypassing
        // Firebase and Google Play. The bar jumps straight to 0.8.
        if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            PlayerPrefs.SetString("st_UserToken", "YOUR_USER_TOKEN");

            WWWForm form = new WWWForm();

            form.AddField("it_UserDevice", ((int)Params.Device.Android)+"");

            wwwHelper.post("Loading_v2", null, true, form);
            tx_Loading.text = "유저 데이터 불러오는 중...";
            im_Loading.fillAmount = 0.8f;
        }else {
            // On the first launch it waits for the Firebase TokenReceived event. On later loads
            // the static token is already set, so it goes straight to LoginGPGS.
            if(st_UserFCMToken == null){
                setLoadingBar("푸쉬 서버 확인 중...", 0.0f);

                currentState = State.FCMRegistration;

                FirebaseMessaging.TokenReceived += OnTokenReceived;
            }else{
                LoginGPGS();
            }
        }
    }

    /// <summary>
    /// Acts only in the FCMRegistration state and removes itself at once, so a later token event
    /// cannot start login again. It hooks push messages, subscribes to topic "Area" + 0 (i.e.
    /// "/topics/Area0"), unsubscribes from Area1, stores the token and continues to Google Play
    /// login.
    /// </summary>
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token) {
        if(currentState == State.FCMRegistration) {
            FirebaseMessaging.TokenReceived -= OnTokenReceived;
            FirebaseMessaging.MessageReceived += OnMessageReceived;
            FirebaseMessaging.Subscribe("/topics/Area" + 0);
            FirebaseMessaging.Unsubscribe("/topics/Area1");
            st_UserFCMToken = token.Token;

            LoginGPGS();
        }
    }

    /// <summary>
    /// Has two paths. With a cached player id it posts LoginTermCheck at once, with the bar at 0.4.
    /// Otherwise it authenticates first, with the bar at 0.2. Both send the same four fields as
    /// OnClickSignUp and OnClickPlay: player id, FCM token, version 65 and device code Android.
    /// </summary>
    public void LoginGPGS() {
        if(st_UserPlayerId != null) {
            setLoadingBar("포탈 여는 중...", 0.4f);
            currentState = State.Login;

            WWWForm form = new WWWForm();

            form.AddField("st_UserPlayerId", st_UserPlayerId);
            form.AddField("st_UserFCMToken", st_UserFCMToken);
            form.AddField("it_UserVersion", 65+"");
            form.AddField("it_UserDevice", ((int)Params.Device.Android)+"");            

            wwwHelper.post("LoginTermCheck", null, false, form);
        } else {
            setLoadingBar("구글 플레이 로그인 중...", 0.2f);
            currentState = State.GooglePlayLogin;
            
            Social.localUser.Authenticate((bool success, string st_Error)=>{
                if (success) {
                    setLoadingBar("포탈 여는 중...", 0.4f);
                    currentState = State.Login;

                    // Only the id is kept; Play Games is signed out right after reading it.
                    // Because the id is cached statically, this authentication happens once per
                    // app run.
                    st_UserPlayerId = PlayGamesPlatform.Instance.GetUserId();
                    PlayGamesPlatform.Instance.SignOut();

                    WWWForm form = new WWWForm();

                    form.AddField("st_UserPlayerId", st_UserPlayerId);
                    form.AddField("st_UserFCMToken", st_UserFCMToken);
                    form.AddField("it_UserVersion", 65+"");
                    form.AddField("it_UserDevice", ((int)Params.Device.Android)+"");            

                    wwwHelper.post("LoginTermCheck", null, false, form);
                } else {
                    // On failure, the popup's action reloads the Loading scene, which retries this
                    // flow with the static state kept, and its close button quits.
                    GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                    go.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "로그인 실패", "구글 플레이 로그인이\r\n도중에 중단되었습니다\r\n게임을 다시 시작할까요?", "게임 종료");
                    go.GetComponent<PopupControl>().setOnClickAction(()=>{
                        SceneManager.LoadScene("Loading");
                    });
                    go.GetComponent<PopupControl>().setOnClickClose(()=>{ Application.Quit(); });
                }
                
            });
        }
    }

    /// <summary>
    /// Always stores the raw message in PlayerPrefs. In the GoToWork scene nothing else happens.
    /// Elsewhere only messages carrying it_PushSort are handled: "-1" is a friend or cooperation
    /// notice, and any other value is treated as an event push.
    /// </summary>
    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        PlayerPrefs.SetString("st_PushData", e.Message.RawData);

        if(SceneManager.GetActiveScene().name == "GoToWork"){

        }else{
            if(e.Message.Data.Keys.Contains("it_PushSort")){
                if(e.Message.Data["it_PushSort"] == "-1"){
                    // Each st_Sort value updates its own notification list in SaveData.
                    // CooperationAccept only sets a PlayerPrefs flag, and CooperationDisconnect
                    // removes that user's cooperation entry.
                    if(e.Message.Data["st_Sort"] == "FriendRequest"){
                        SaveData.Instance().getNotifData().st_NotifFriendReqList = e.Message.Data["st_NotifFriendReqList"];
                    }else if(e.Message.Data["st_Sort"] == "FriendAccept"){
                        SaveData.Instance().getNotifData().st_NotifFriendList = e.Message.Data["st_NotifFriendList"];
                    }else if(e.Message.Data["st_Sort"] == "CooperationRequest"){
                        SaveData.Instance().getNotifData().st_NotifComCooperationReqList = e.Message.Data["st_NotifComCooperationReqList"];
                    }else if(e.Message.Data["st_Sort"] == "CooperationAccept"){
                        PlayerPrefs.SetInt("it_CooperationRefresh", 1);
                    }else if(e.Message.Data["st_Sort"] == "CooperationDisconnect"){
                        SaveData.Instance().removeCooperationData(e.Message.Data["st_UserDevilkingName"]);
                    }

                    // A user whose devilking rank is 0 gets the data update but no popup.
                    if(SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank != 0){
                        GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Push")) as GameObject;
                        go.GetComponent<PushControl>().setData(GameObject.Find("UI").transform, -1, e.Message.Notification.Title, e.Message.Notification.Body+"\r\n확인하러 가실건가요?", "", "", "", "");
                        go.GetComponent<PushControl>().setOnClickAction(()=>{
                            // Clears SceneTransport and then sets st_Start so the Friend scene can
                            // open on the matching list. CooperationAccept and
                            // CooperationDisconnect set no st_Start but still load Friend.
                            SceneTransport.Initialize();
                            if(e.Message.Data["st_Sort"] == "FriendRequest"){
                                SceneTransport.setString("st_Start", "FriendReceiveList");
                            }else if(e.Message.Data["st_Sort"] == "FriendAccept"){
                                SceneTransport.setString("st_Start", "FriendList");
                            }else if(e.Message.Data["st_Sort"] == "CooperationRequest"){
                                SceneTransport.setString("st_Start", "CooperationReceiveList");
                            }
                            SceneManager.LoadScene("Friend");
                        });
                    }
                }else{
                    // Event pushes refresh the event list when the player is on the Main scene.
                    if(SceneManager.GetActiveScene().name == "Main"){
                        MainManager.mainManager.setEventList();
                    }

                    if(SaveData.Instance().getUserDevilkingData().it_UserDevilkingRank != 0){
                        GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Push")) as GameObject;
                        go.GetComponent<PushControl>().setData(GameObject.Find("UI").transform, int.Parse(e.Message.Data["it_PushSort"]), e.Message.Notification.Title, e.Message.Notification.Body, e.Message.Data["st_PushSubSort"], e.Message.Data["st_PushSubCount"], e.Message.Data["dt_PushStartTime"], e.Message.Data["dt_PushFinishTime"]);
                        go.GetComponent<PushControl>().setOnClickAction(()=>{
                            // On click, sort "1" opens Main unless it is already open. "2" or "3"
                            // reload Loading, which runs the login and Loading_v2 sequence again.
                            // Any other sort does nothing.
                            if(e.Message.Data["it_PushSort"] == "1"){
                                if(SceneManager.GetActiveScene().name != "Main"){
                                    SceneManager.LoadScene("Main");
                                }
                            }
                            else if(e.Message.Data["it_PushSort"] == "2" || e.Message.Data["it_PushSort"] == "3")
                                SceneManager.LoadScene("Loading");
                        });
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDestroy(){
        // Detaches from the shared helper so responses no longer reach this destroyed scene
        // object.
        wwwHelper.OnHttpRequest -= OnHttpRequest;    
    }

    /* [S] OnClickListener */
    //페이스북 연동
    public void OnClickFacebookSync(){

    }

    //트위터 연동
    public void OnClickTwitterSync(){

    }

    //회원 가입
    public void OnClickSignUp(){
        audioControl.PlayButtonClick();
        // Sign-up is posted only while the agreement toggle is on; otherwise the click just plays
        // its sound. The response is handled in the Signup branch of OnHttpRequest.
        if(tg_Agree.isOn){
            WWWForm form = new WWWForm();

            form.AddField("st_UserPlayerId", st_UserPlayerId);
            form.AddField("st_UserFCMToken", st_UserFCMToken);
            form.AddField("it_UserVersion", 65+"");
            form.AddField("it_UserDevice", ((int)Params.Device.Android)+"");            

            wwwHelper.post("Signup", null, false, form);
        }
    }

    //마왕 이름 중복검사
    public void OnClickDuplicateCheck(){
        audioControl.PlayButtonClick();
        // Name length is checked before asking the server: 0 characters or more than 6 shows a
        // popup. Length counts UTF-16 units, so each Hangul syllable counts as one; "마왕마왕마왕마" (7)
        // is rejected.
        if(tx_DevilkingName.text.Length == 0){
            GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "글자수 제한", "이름을 입력해주세요", "확인");
        }
        else if(tx_DevilkingName.text.Length > 6){
            GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "글자수 제한", "6글자 이하의 이름을\r\n입력해주세요", "확인");
        }else{
            WWWForm form = new WWWForm();

            form.AddField("st_UserDevilkingName", tx_DevilkingName.text);

            wwwHelper.post("DuplicateCheck", null, true, form);
        }
    }

    //마왕 이름 설정
    public void OnClickDevilkingNameSet(){
        audioControl.PlayButtonClick();
        // Only the upper limit is checked here. The button becomes interactable only after a
        // DuplicateCheck returns OK. go_Dark is hidden before posting.
        if(tx_DevilkingName.text.Length <= 6){
            go_Dark.SetActive(false);

            WWWForm form = new WWWForm();

            form.AddField("st_UserDevilkingName", tx_DevilkingName.text);

            wwwHelper.post("DevilkingNameSet", null, true, form);
        }else{
            GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "글자수 제한", "6글자 이하의 이름을\r\n입력해주세요", "확인");
        }
        
    }

    //이용약관 표시
    public void OnClickTerms(){
        audioControl.PlayButtonClick();
        // Opens the terms page in the system browser.
        Application.OpenURL("https://docs.example/terms");
    }

    public void OnClickInfo(){
        audioControl.PlayButtonClick();
        // Opens the info page in the system browser.
        Application.OpenURL("https://docs.example/info");
    }

    public void OnClickPlay(){
        audioControl.PlayButtonClick();

        // Reached from the changed-terms panel. Accepting posts Login instead of LoginTermCheck,
        // so the terms check is not asked again.
        go_TermChange.SetActive(false);

        WWWForm form = new WWWForm();

        form.AddField("st_UserPlayerId", st_UserPlayerId);
        form.AddField("st_UserFCMToken", st_UserFCMToken);
        form.AddField("it_UserVersion", 65+"");
        form.AddField("it_UserDevice", ((int)Params.Device.Android)+"");            

        wwwHelper.post("Login", null, false, form);
    }

    public void OnClickSignOut(){
        audioControl.PlayButtonClick();
        // Swaps the terms panel for the sign-out form. OnClickSignOutClose swaps them back.
        go_SignOut.SetActive(true);
        go_TermChange.SetActive(false);
    }

    public void OnClickSignOutClose(){
        audioControl.PlayButtonClick();
        go_SignOut.SetActive(false);
        go_TermChange.SetActive(true);
    }

    public void OnClickSignOutConfirm(){
        audioControl.PlayButtonClick();

        // Both the devilking name and a reason must be non-empty. Even then, SignOut is posted
        // only from the confirmation popup's action. The server checks the name, and FAIL shows
        // the wrong-name message.
        if(tx_UserDevilkingName.text.Length == 0){
            GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
            go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "마왕 이름을 입력해주세요!", "확인");
        }else{
            if(tx_SignOutReason.text.Length == 0){
                GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "탈퇴 사유를 입력해주세요!", "확인");
            }else{
                GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go.GetComponent<PopupControl>().setData(PopupControl.Mode.All, GameObject.Find("UI").transform, "게임 탈퇴", "정말로 게임을 탈퇴하시겠습니까?", "확인");
                go.GetComponent<PopupControl>().setOnClickAction(()=>{
                    WWWForm form = new WWWForm();

                    form.AddField("st_UserDevilkingName", tx_UserDevilkingName.text);
                    form.AddField("st_SignOutReason", tx_SignOutReason.text);

                    wwwHelper.post("SignOut", null, true, form);
                });
            }
        }
    }
    
    /* [E] OnClickListener */

    public void OnHttpRequest(string st_Url, UnityWebRequest unityWebRequest){
        // Sends each response to a branch by endpoint name and compares Header.Code. For
        // LoginTermCheck: OK stores the token and posts Loading_v2 with the bar at 0.6. TERM_CHECK
        // stores the token and shows the terms panel, continued by OnClickPlay. NO_REGISTRATION
        // shows sign-up. SIGN_OUT shows a popup that quits. Any other code changes nothing, so the
        // bar stays at 0.4.
        if(st_Url == "LoginTermCheck"){
            JObject json_Rcv = JObject.Parse(unityWebRequest.downloadHandler.text);

            if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.OK){
                SaveData.Instance().setUserToken(json_Rcv["Data"]["st_UserToken"].ToString());

                WWWForm form = new WWWForm();

                form.AddField("it_UserDevice", ((int)Params.Device.Android)+"");            

                wwwHelper.post("Loading_v2", null, true, form);
                
                setLoadingBar("인간계로 이동 중...", 0.6f);
                currentState = State.Loading;
            }else if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.TERM_CHECK){
                SaveData.Instance().setUserToken(json_Rcv["Data"]["st_UserToken"].ToString());

                go_TermChange.SetActive(true);
            }else if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.NO_REGISTRATION){
                go_Dark.SetActive(true);
                go_SignUp.SetActive(true);
                setLoadingBar("마왕 프로필 입력", 0.4f);
            }else if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.SIGN_OUT){
                GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "탈퇴 요청", "탈퇴 요청한 계정입니다\r\n탈퇴 전까지 서비스를 즐기실 수 없습니다", "게임 종료");
                go.GetComponent<PopupControl>().setOnClickAction(()=>{ Application.Quit(); });
            }
        }else if(st_Url == "Login"){
            // Same handling as LoginTermCheck, but without the TERM_CHECK case.
            JObject json_Rcv = JObject.Parse(unityWebRequest.downloadHandler.text);

            if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.OK){
                SaveData.Instance().setUserToken(json_Rcv["Data"]["st_UserToken"].ToString());

                WWWForm form = new WWWForm();

                form.AddField("it_UserDevice", ((int)Params.Device.Android)+"");            

                wwwHelper.post("Loading_v2", null, true, form);
                
                setLoadingBar("인간계로 이동 중...", 0.6f);
                currentState = State.Loading;
            }else if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.NO_REGISTRATION){
                go_Dark.SetActive(true);
                go_SignUp.SetActive(true);
                setLoadingBar("마왕 프로필 입력", 0.4f);
            }else if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.SIGN_OUT){
                GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "탈퇴 요청", "탈퇴 요청한 계정입니다\r\n탈퇴 전까지 서비스를 즐기실 수 없습니다", "게임 종료");
                go.GetComponent<PopupControl>().setOnClickAction(()=>{ Application.Quit(); });
            }
        }else if(st_Url == "Signup"){
            JObject json_Rcv = JObject.Parse(unityWebRequest.downloadHandler.text);

            // After sign-up the stored token is replaced and the name-setting panel takes the
            // place of the sign-up panel.
            if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.OK){
                SaveData.Instance().setUserToken(json_Rcv["Data"]["st_UserToken"].ToString());

                go_SignUp.SetActive(false);
                go_DevilkingNameSet.SetActive(true);
            }
        }else if(st_Url == "DuplicateCheck"){
            JObject json_Rcv = JObject.Parse(unityWebRequest.downloadHandler.text);

            // OK enables the name-set button. DUPLICATED disables it. Other codes leave both the
            // label and the button unchanged.
            if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.OK){
                tx_DuplicateName.text = "사용 가능한 이름입니다";
                bt_NameSet.interactable = true;
            }else if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.DUPLICATED){
                tx_DuplicateName.text = "중복된 이름입니다";
                bt_NameSet.interactable = false;
            }
        }else if(st_Url == "DevilkingNameSet"){
            JObject json_Rcv = JObject.Parse(unityWebRequest.downloadHandler.text);

            // A name accepted by the server continues straight into Loading_v2. DUPLICATED
            // disables the button again until a new check passes.
            if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.OK){

                WWWForm form = new WWWForm();

                form.AddField("it_UserDevice", ((int)Params.Device.Android)+"");            

                wwwHelper.post("Loading_v2", null, true, form);
            }else if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.DUPLICATED){
                tx_DuplicateName.text = "중복된 이름입니다";
                bt_NameSet.interactable = false;
            }
        }
        else if(st_Url == "Loading_v2") {
            JObject json_Rcv = JObject.Parse(unityWebRequest.downloadHandler.text);

            if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.OK) {
                // When SubCode is OVERTIME_TOKEN, SubMessage holds a new token, and it replaces
                // the stored one before the data is saved.
                if(json_Rcv["Header"]["SubCode"].ToString() == WWWHelper.OVERTIME_TOKEN)
                    SaveData.Instance().setUserToken(json_Rcv["Header"]["SubMessage"].ToString());
                
                SaveData.Instance().setAllUserData(json_Rcv["Data"].ToString());

                setLoadingBar("인간계 이동 완료!", 1.0f);
                tx_Loading.text = "유저 데이터 불러오기 완료";

                JToken token;
                // Attendance is optional. Only when Data has it_UserAttendanceIdx are the month,
                // sort and count read too, and all four are passed through SceneTransport, after
                // Initialize, to the next scene.
                if(((JObject)json_Rcv["Data"]).TryGetValue("it_UserAttendanceIdx", out token)) {
                    SceneTransport.Initialize();
                    SceneTransport.setInt("it_UserAttendanceIdx", (int)token);
                    SceneTransport.setInt("it_AttendanceMonth", (int)json_Rcv["Data"]["it_AttendanceMonth"]);
                    SceneTransport.setString("st_AttendanceSort", (string)json_Rcv["Data"]["st_AttendanceSort"]);
                    SceneTransport.setString("st_AttendanceCount", (string)json_Rcv["Data"]["st_AttendanceCount"]);
                }

                // Chooses the next scene from it_UserTutorialWatch: 0 goes to Intro, and any other
                // value goes to Main.
                if((int)json_Rcv["Data"]["it_UserTutorialWatch"] != 0){
                    SceneManager.LoadScene("Main");
                }
                else{
                    SceneManager.LoadScene("Intro");
                }
            }
            else if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.NOT_EXISTS) {
                // NOT_EXISTS opens the name-setting panel. Its DevilkingNameSet OK posts
                // Loading_v2 again.
                go_Dark.SetActive(true);
                go_DevilkingNameSet.SetActive(true);
            }
        }else if(st_Url == "SignOut"){
            JObject json_Rcv = JObject.Parse(unityWebRequest.downloadHandler.text);

            // Whether withdrawal succeeds or fails is told only through popups. On success,
            // confirming the popup quits the app.
            if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.OK){
                GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "게임을 즐겨주셔서 감사합니다!\r\n다음에 또 뵈어요!", "확인");
                go.GetComponent<PopupControl>().setOnClickAction(()=>{ Application.Quit(); });
            }else if(json_Rcv["Header"]["Code"].ToString() == WWWHelper.FAIL){
                GameObject go = Instantiate(Resources.Load("Prefabs/UIs/Popup")) as GameObject;
                go.GetComponent<PopupControl>().setData(PopupControl.Mode.NoClose, GameObject.Find("UI").transform, "게임 탈퇴", "마왕 이름이 잘못되었습니다", "확인");
            }
        }
    }

    public void OnValueChangedDevilkingName(){
        // Any edit to the name clears the last check result: the label is reset and the button
        // stays disabled until DuplicateCheck returns OK again.
        tx_DuplicateName.text = "중복 확인";
        bt_NameSet.interactable = false;
    }

    /// <summary>
    /// Sets the status text and the image fill, which runs from 0 to 1. The flow uses 0.0 for the
    /// token wait, 0.2 for Google login, 0.4 for the server login, 0.6 for loading data and 1.0
    /// when done.
    /// </summary>
    public void setLoadingBar(string st_Text, float fl_FillAmount) {
        tx_Loading.text = st_Text;
        im_Loading.fillAmount = fl_FillAmount;
    }
}
