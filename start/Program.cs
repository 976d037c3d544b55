// The host's part: what Unity's player does for this game. It registers the scenes and prefabs, starts the game server stand-in,
// loads the first scene and runs the player loop on the typed commands call, set, wait, show, push and quit.
using System;
using System.Collections.Generic;
using System.Reflection;
using Firebase.Messaging;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // scene name -> the manager class that the scene holds (a scene whose manager is not in the build has only its roots)
    static readonly string[,] scenes = {
        { "Loading", "LoadingManager" }, { "Intro", "IntroManager" }, { "Main", "MainManager" },
        { "Chr", "ChrManager" }, { "Chr2", "ChrManager" }, { "Profile", "ProfileManager" },
        { "ComEdit", "ComEditManager" }, { "PrepareToWork", "PrepareToWorkManager" },
        { "PrepareToPVE", "PrepareToPVEManager" }, { "RuleTheWorld", "RuleTheWorldManager" },
        { "Ranking", "RankingManager" }, { "GoToWork", "GoToWorkManager" },
        { "Friend", "FriendManager" },
    };

    // what scene objects hold besides the manager, where buttons and animation events reach it: manager, its field (or ""
    // for the manager's own object), component
    static readonly string[,] held = {
        { "MainManager", "go_Setup", "SetupControl" }, { "MainManager", "go_Attendance", "AttendanceControl" },
        { "MainManager", "go_DailyMission", "DailyMissionControl" },
        // Main's panels whose close button only sets "Finish": the closing clip's event hides them (StoryControl.Finish)
        { "MainManager", "go_Story", "StoryControl" }, { "MainManager", "go_Rank", "StoryControl" }, { "MainManager", "go_Mission", "StoryControl" },
        { "MainManager", "go_AllAssetList", "StoryControl" }, { "MainManager", "go_SignOut", "StoryControl" }, { "MainManager", "go_Event", "StoryControl" },
        { "MainManager", "go_DailyCard", "StoryControl" }, { "MainManager", "go_Credit", "StoryControl" }, { "MainManager", "go_QA", "StoryControl" },
        { "RuleTheWorldManager", "am_RuleTheWorldUI", "RuleTheWorldUIControl" }, { "RuleTheWorldManager", "", "RuleTheWorldSpeachControl" },
    };

    // objects that the scene (or a UI prefab) holds hidden until the game shows them: manager (or the prefab's control), its field
    static readonly string[,] hidden = {
        { "GoToWorkManager", "go_HitRepeat" }, { "PrepareToWorkManager", "go_ChrSelect" }, { "MainManager", "go_Credit" }, { "MainManager", "go_QA" },
        { "ShopControl", "go_ExchangeList" }, { "DialogControl", "tf_Quiz" }, { "DialogControl", "tf_Mission" },
        { "ShopControl", "go_LoadingShop" }, { "GoToWorkManager", "go_Wind" }, { "GoToWorkManager", "rt_Wind" },
    };

    // arrays of the scene that the code counts: manager, its field, entries (the 7 ranks; the devil king and the 7 characters)
    static readonly string[,] arrays = { { "PrepareToPVEManager", "tf_RankList", "7" }, { "PrepareToPVEManager", "tf_UserChrRankList", "8" } };

    // lists that the code fills as many rows as they hold: manager (or a UI prefab's control), its field and the child indexes
    // down to the list, rows
    static readonly string[,] rows = {
        { "ComEditManager", "go_ChrSelect/0/2/0/0", "7" }, // a colleague of each character
        { "ShopControl", "go_ShopList/0/0", "11" }, { "ShopControl", "go_ExchangeList", "4" }, // the items 0 to 10; the 4 devil gold packs
        { "DialogControl", "tf_Quiz", "4" }, { "DialogControl", "tf_Mission", "4" }, // the answers
    };

    // objects that the scene (or a UI prefab) holds inside another: manager (or the prefab's control), its field, the path of the parent
    static readonly string[,] inside = {
        { "RankingManager", "rt_FriendDivider", "rt_SurroundRankList" }, { "RankingManager", "rt_FacebookFriendDivider", "rt_SurroundRankList" },
        { "RankingManager", "rt_TwitterFriendDivider", "rt_SurroundRankList" }, { "RuleTheWorldManager", "rt_FriendDivider", "rt_SurroundRankList" },
        { "RuleTheWorldManager", "rt_FacebookFriendDivider", "rt_SurroundRankList" }, { "RuleTheWorldManager", "rt_TwitterFriendDivider", "rt_SurroundRankList" },
        { "ShopControl", "tx_Exchange60Money", "go_ExchangeList/0" }, { "ShopControl", "tx_Exchange210Money", "go_ExchangeList/1" },
        { "ShopControl", "tx_Exchange640Money", "go_ExchangeList/2" }, { "ShopControl", "tx_Exchange1100Money", "go_ExchangeList/3" },
    };

    // controls of the scene whose fields are the objects that the manager holds under the same names: manager, its field, those fields
    static readonly string[,] shared = {
        { "RuleTheWorldManager", "ruleTheWorldAreaControl",
            "tx_ApprovalAdd tx_UserDevilkingFame tx_UserDevilkingFameMoney im_UserDevilkingEXE bt_AreaClose bt_Approval bt_ApprovalChange eventSystem" },
    };

    // UI prefabs that hold their control, filled from the tables above: path, control, its field that is the prefab's root ("" none)
    static readonly string[,] views = {
        { "Prefabs/UIs/Shop", "ShopControl", "" }, { "Prefabs/UIs/Dialog", "DialogControl", "" },
        { "Prefabs/UIs/FriendProfile", "FriendProfileControl", "go_Backgournd" }, { "Prefabs/UIs/FriendChr", "FriendChrControl", "go_Backgournd" },
        { "Prefabs/UIs/FriendCom", "FriendComControl", "go_Backgournd" },
    };

    // what the prefabs hold where the run's units meet them through triggers: path, tag, the object with the BoxCollider
    // ("" the prefab's own, which col.GetComponent<X>() reads; "0" its first child, which col.transform.parent reads; "box" a
    // child that holds the box alone, so that an obstacle answers col.GetComponent<CatControl>() with none)
    static readonly string[,] prefabs = {
        { "Prefabs/Users/User", "User", "" }, { "Prefabs/Users/Colleague", "Colleague", "" },
        { "Prefabs/People/People0", "People", "" }, { "Prefabs/People/People1", "People", "" }, { "Prefabs/People/People2", "People", "" },
        { "Prefabs/People/Slime", "People", "" }, { "Prefabs/People/Bycircle", "People", "" }, { "Prefabs/People/Bulldozer", "People", "" },
        { "Prefabs/People/WelshCorgi", "People", "" }, { "Prefabs/People/Giraffe", "People", "" }, { "Prefabs/People/Elephant", "People", "" },
        { "Prefabs/Monsters/Hentai", "Monster", "" }, { "Prefabs/Monsters/Skater", "Monster", "" },
        { "Prefabs/Monsters/Mosquito", "Monster", "" }, { "Prefabs/Monsters/Monster3", "Monster", "" },
        { "Prefabs/Bosses/AbilityBoost", "Boss", "" }, { "Prefabs/Bosses/Beelzebub", "Boss", "" }, { "Prefabs/Bosses/Poseidon", "Boss", "" },
        { "Prefabs/Bosses/Guardian", "Boss", "" }, { "Prefabs/Bosses/Domperignon", "Boss", "" }, { "Prefabs/Bosses/Baal", "Boss", "" },
        { "Prefabs/Items/TimeMachine", "TimeMachine", "" }, { "Prefabs/Items/RandomBox", "RandomBox", "0" }, { "Prefabs/Items/GetItem", "GetItem", "0" },
        { "Prefabs/Items/Bonus", "Bonus", "0" }, { "Prefabs/Items/Money", "Money", "0" }, { "Prefabs/Items/Tunnel", "Tunnel", "0" },
        { "Prefabs/Items/Manhole", "Manhole", "0" }, { "Prefabs/Items/BonusManhole", "Manhole", "0" },
        { "Prefabs/Obstacles/Rock", "Obstacle", "box" }, { "Prefabs/Obstacles/Column", "Obstacle", "box" },
        { "Prefabs/Users/Skill6Effect", "Skill5", "" }, { "Prefabs/Users/Skill7Effect", "Skill7", "" }, { "Prefabs/Users/Skill9Explode", "", "" },
    };

    // Main's story list (go_Story's GetChild(2).GetChild(0).GetChild(0), as MainManager.OnClickStory counts it): each row's
    // StoryItemControl replays a dialog (DialogSort it_Sort), its GetChild(1) the Button that OnClickStory unlocks. Rows 0-40:
    // the dialogs met on reaching the devil king's rank and EXE that unlock them (row 0 the prologue, the Intro); 41-60: each
    // character's recruit missions done (sort = missions - 1); 61-66: the skins' dialogs
    static readonly string[] stories = (
        "State0 0,State1 0,State1 12,State2 0,State2 1,State2 2,State2 5,State3 0,State3 1,State4 0,State5 0,State6 0,State6 1," +
        "State6 2,State6 3,State7 0,State7 1,State7 2,State9 0,State10 0,State10 1,State10 2,State10 4,State10 5,State10 6," +
        "State11 0,State11 1,State12 0,State12 1,State13 0,State14 2,State14 3,State14 4,State14 6,State15 0,State15 1,State15 2," +
        "State15 7,State15 11,State15 12,State15 15,Dracula 0,Dracula 1,HumanFriend 0,HumanFriend 1,HumanFriend 2,Zombie 0,Zombie 1," +
        "Zombie 2,Butler 0,Butler 1,Butler 2,Domperignon 0,Domperignon 1,Domperignon 2,Dragon 0,Dragon 1,Dragon 2,Asmodeus 0," +
        "Asmodeus 1,Asmodeus 2,Devilking 0,Dracula 5,HumanFriend 3,Zombie 3,Butler 3,Butler 4").Split(',');

    // of those, the ones with a Rigidbody (a trigger needs one on one side): the user, and what meets people and monsters
    static readonly string[] bodies = { "Prefabs/Users/User", "Prefabs/Users/Skill6Effect", "Prefabs/Users/Skill7Effect", "Prefabs/Users/Skill9Explode" };

    public static readonly GameServer.Server Server = new GameServer.Server();

    static bool bl_Booted, bl_Registered;

    public static void Main()
    {
        Boot();
        int it_Commands = 0;
        string st_Line;
        while (!EngineHost.QuitRequested && (st_Line = Console.ReadLine()) != null)
        {
            it_Commands++;
            if (!Command(st_Line.Trim())) break;
        }
        if (it_Commands == 0)
        {
            EngineHost.Run(5f);
            Show();
        }
        Server.Stop();
    }

    public static void Boot()
    {
        if (!bl_Booted)
        {
            bl_Booted = true;
            EngineHost.SceneLoaded += st_Scene => Console.WriteLine("scene: " + st_Scene);
        }
        Register();
        if (Server.Port == 0)
            Server.Start(0);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
        SceneManager.LoadScene("Loading");
        EngineHost.Frame();
    }

    // what the build holds: the scenes, the controls their objects hold, what the prefabs hold
    public static void Register()
    {
        for (int i = 0; i < scenes.GetLength(0); i++)
            EngineHost.RegisterScene(scenes[i, 0], Type.GetType(scenes[i, 1] + ", Assembly-CSharp"), scenes[i, 0] == "GoToWork" ? new[] { "Projectiles" } : new string[0]);
        for (int i = 0; i < arrays.GetLength(0); i++)
            EngineHost.RegisterArray(arrays[i, 0], arrays[i, 1], int.Parse(arrays[i, 2]));
        for (int i = 0; i < views.GetLength(0); i++)
        {
            Type type = Type.GetType(views[i, 1] + ", Assembly-CSharp");
            string st_Root = views[i, 2];
            EngineHost.RegisterPrefab(views[i, 0], go =>
            {
                Component control = go.AddComponent(type);
                if (st_Root != "") type.GetField(st_Root).SetValue(control, go);
                Hold(control);
            });
        }
        for (int i = 0; i < prefabs.GetLength(0); i++)
        {
            string st_Tag = prefabs[i, 1];
            bool bl_Child = prefabs[i, 2] == "0", bl_Solid = prefabs[i, 2] == "box", bl_Body = Array.IndexOf(bodies, prefabs[i, 0]) >= 0;
            EngineHost.RegisterPrefab(prefabs[i, 0], go =>
            {
                Box(bl_Child ? go.transform.GetChild(0).gameObject : bl_Solid ? Solid(go) : go, st_Tag);
                if (bl_Body) go.AddComponent<Rigidbody>();
            });
        }
        // boxes that the code switches on itself: the falling rock's when it lands, the construction's object (a real one: no cat) when it
        // has fallen from above (its own box meets the user first); the cat runs out of its bush, and the user tells it from other obstacles
        EngineHost.RegisterPrefab("Prefabs/Obstacles/FallingRock", go => Box(go.GetComponent<FallingRockControl>().go_Collider, "FallingRock").SetActive(false));
        EngineHost.RegisterPrefab("Prefabs/Obstacles/ConstructionObstacle", go =>
        {
            Rigidbody rb_Object = Box(go, "").GetComponent<ConstructionObstacleControl>().rb_Object = Solid(go).AddComponent<Rigidbody>();
            Box(rb_Object.gameObject, "Obstacle").GetComponent<BoxCollider>().enabled = false;
            rb_Object.transform.localPosition = new Vector3(0f, 10f, 0f);
            rb_Object.gameObject.SetActive(false);
        });
        EngineHost.RegisterPrefab("Prefabs/Obstacles/CatObstacle", go =>
        {
            CatObstacleControl catObstacleControl = go.transform.GetChild(0).GetComponent<CatObstacleControl>();
            catObstacleControl.tf_Cat.SetParent(catObstacleControl.tf_CatObstacle, false);
            Box(catObstacleControl.tf_Cat.gameObject, "Obstacle").AddComponent<CatControl>();
        });
        if (!bl_Registered)
        {
            bl_Registered = true;
            EngineHost.SceneLoaded += Hold;
        }
    }

    // a real object inside: it holds only what is added to it, as in Unity
    static GameObject Solid(GameObject go)
    {
        GameObject go_Box = new GameObject("Box");
        go_Box.transform.SetParent(go.transform, false);
        return go_Box;
    }

    static GameObject Box(GameObject go, string st_Tag)
    {
        if (st_Tag != "") go.tag = st_Tag;
        go.AddComponent<BoxCollider>();
        return go;
    }

    // the loaded scene's manager holds what the tables say
    static void Hold(string st_Scene)
    {
        for (int i = 0; i < scenes.GetLength(0); i++)
            if (scenes[i, 0] == st_Scene && UnityEngine.Object.FindObjectOfType(Type.GetType(scenes[i, 1] + ", Assembly-CSharp")) is Component manager)
                Hold(manager);
    }

    // a scene's manager or a UI prefab's control: its objects get the components they hold, lists their rows, objects their places and
    // the objects they share; those held hidden are hidden
    static void Hold(Component c)
    {
        string st_Class = c.GetType().Name;
        for (int i = 0; i < held.GetLength(0); i++)
            if (held[i, 0] == st_Class) At(c, held[i, 1]).gameObject.AddComponent(Type.GetType(held[i, 2] + ", Assembly-CSharp"));
        for (int i = 0; i < rows.GetLength(0); i++)
            if (rows[i, 0] == st_Class) At(c, rows[i, 1]).GetChild(int.Parse(rows[i, 2]) - 1);
        for (int i = 0; i < inside.GetLength(0); i++)
            if (inside[i, 0] == st_Class) At(c, inside[i, 1]).SetParent(At(c, inside[i, 2]), false);
        for (int i = 0; i < shared.GetLength(0); i++)
        {
            if (shared[i, 0] != st_Class) continue;
            object control = c.GetType().GetField(shared[i, 1]).GetValue(c);
            foreach (string st_Field in shared[i, 2].Split(' '))
                control.GetType().GetField(st_Field).SetValue(control, c.GetType().GetField(st_Field).GetValue(c));
        }
        for (int i = 0; i < hidden.GetLength(0); i++)
            if (hidden[i, 0] == st_Class) At(c, hidden[i, 1]).gameObject.SetActive(false);
        for (int i = 0; c is MainManager mainManager && i < stories.Length; i++)
        {
            Transform tf_Row = mainManager.go_Story.transform.GetChild(2).GetChild(0).GetChild(0).GetChild(i);
            StoryItemControl storyItemControl = tf_Row.gameObject.AddComponent<StoryItemControl>();
            storyItemControl.it_DialogSort = (int)Enum.Parse<DialogControl.DialogSort>(stories[i].Split(' ')[0]);
            storyItemControl.it_Sort = int.Parse(stories[i].Split(' ')[1]);
            tf_Row.GetChild(1).gameObject.AddComponent<Button>();
        }
    }

    // the object at a path from a control: its field ("" its own object), then child indexes ("go_ChrSelect/0/2/0/0")
    static Transform At(Component c, string st_Path)
    {
        string[] st_Steps = st_Path.Split('/');
        object value = st_Steps[0] == "" ? c : c.GetType().GetField(st_Steps[0]).GetValue(c);
        Transform tf = value is GameObject go ? go.transform : ((Component)value).transform;
        for (int i = 1; i < st_Steps.Length; i++) tf = tf.GetChild(int.Parse(st_Steps[i]));
        return tf;
    }

    // one typed command; false ends the program
    public static bool Command(string st_Line)
    {
        string[] st_Words = st_Line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (st_Words.Length == 0) return true;
        string st_Rest = st_Words.Length > 1 ? st_Words[1] : "";
        try
        {
            switch (st_Words[0])
            {
                case "call": Call(st_Rest); break;
                case "set": Set(st_Rest); break;
                case "wait": EngineHost.Run(float.Parse(st_Rest, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "show": Show(); break;
                case "push": Push(st_Rest); break;
                case "quit": return false;
                default: Console.WriteLine("commands: call <Class>.<Method> [args], set <object name> <text>, wait <seconds>, show, push <message json>, quit"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
        }
        return !EngineHost.QuitRequested;
    }

    // what a button's onClick or an animation event does: <Class>[<index or object name>].<Method> [args]; an animation event
    // reaches private methods too, and starts a method that returns IEnumerator as a coroutine
    static void Call(string st_Rest)
    {
        string[] st_Words = st_Rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int it_Dot = st_Words[0].LastIndexOf('.');
        string st_Class = st_Words[0].Substring(0, it_Dot), st_Method = st_Words[0].Substring(it_Dot + 1), st_Which = null;
        if (st_Class.EndsWith("]"))
        {
            st_Which = st_Class.Substring(st_Class.IndexOf('[') + 1).TrimEnd(']');
            st_Class = st_Class.Substring(0, st_Class.IndexOf('['));
        }
        Component target = null;
        int it_Index = 0;
        foreach (GameObject go in Objects())
            foreach (Component c in EngineHost.Components(go))
                if (target == null && c.GetType().Name == st_Class && (st_Which == null || st_Which == go.name || st_Which == (it_Index++).ToString()))
                    target = c;
        if (target == null) { Console.WriteLine("no " + st_Class + (st_Which == null ? "" : "[" + st_Which + "]") + " in the scene"); return; }
        for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name != st_Method || parameters.Length != st_Words.Length - 1) continue;
                object[] args = new object[parameters.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    Type t = parameters[i].ParameterType;
                    args[i] = t.IsEnum ? Enum.Parse(t, st_Words[i + 1]) : Convert.ChangeType(st_Words[i + 1], t, System.Globalization.CultureInfo.InvariantCulture);
                }
                if (method.Invoke(target, args) is System.Collections.IEnumerator routine)
                    ((MonoBehaviour)target).StartCoroutine(routine);
                return;
            }
        Console.WriteLine("no " + st_Class + "." + st_Method + " with " + (st_Words.Length - 1) + " arguments");
    }

    // types into an InputField (or the Text that shows what is typed) or sets a Toggle, as a touch would
    static void Set(string st_Rest)
    {
        string[] st_Words = st_Rest.Split(' ', 2);
        string st_Text = st_Words.Length > 1 ? st_Words[1] : "";
        foreach (GameObject go in Objects())
        {
            if (go.name != st_Words[0]) continue;
            foreach (Component c in EngineHost.Components(go))
            {
                if (c is InputField inputField) { inputField.text = st_Text; return; }
                if (c is Toggle toggle) { toggle.isOn = bool.Parse(st_Text); return; }
            }
            foreach (Component c in EngineHost.Components(go))
                if (c is Text text) { text.text = st_Text; return; }
        }
        Console.WriteLine("no InputField, Toggle or Text named " + st_Words[0]);
    }

    // a push message as Firebase delivers it to the device: {"notification":{"title":..,"body":..},"data":{"it_PushSort":"1",..}}
    static void Push(string st_Json)
    {
        JObject jo_Message = JObject.Parse(st_Json);
        FirebaseMessage message = new FirebaseMessage { RawData = st_Json,
            Notification = new FirebaseNotification { Title = (string)jo_Message["notification"]["title"], Body = (string)jo_Message["notification"]["body"] } };
        foreach (JProperty jp in ((JObject)jo_Message["data"]).Properties())
            message.Data[jp.Name] = (string)jp.Value;
        FirebaseMessaging.Deliver(message);
    }

    // what the screen shows: the scene's name and every active Text
    public static void Show()
    {
        Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
        foreach (string st_Line in Screen()) Console.WriteLine(st_Line);
    }

    public static List<string> Screen()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in Objects())
            foreach (Component c in EngineHost.Components(go))
                if (c is Text text && text.enabled && !string.IsNullOrEmpty(text.text))
                    lines.Add(Path(go.transform) + ": " + text.text.Replace("\r", "").Replace("\n", " / "));
        return lines;
    }

    static string Path(Transform tf)
    {
        return tf.parent == null ? tf.gameObject.name : Path(tf.parent) + "/" + tf.gameObject.name;
    }

    // the active objects of the running game, depth first
    static IEnumerable<GameObject> Objects()
    {
        var stack = new Stack<GameObject>();
        List<GameObject> roots = new List<GameObject>(EngineHost.Roots);
        for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
        while (stack.Count > 0)
        {
            GameObject go = stack.Pop();
            if (go == null || !go.activeSelf) continue;
            yield return go;
            for (int i = go.transform.childCount - 1; i >= 0; i--) stack.Push(go.transform.GetChild(i).gameObject);
        }
    }
}
