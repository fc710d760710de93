// The start: a console program that plays Unity's part. It registers the scene set-ups, loads
// MainMenu (or the scene named on the command line), runs frames and reads typed commands.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Shell.Start(args.Length > 0 ? args[0] : "MainMenu");
        string line;
        // The loop stops on "quit" or at the end of input.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            Shell.Execute(line);
    }
}

/// The host's commands (listed in README.md), shared by Program and the tests.
public static class Shell
{
    public static void Register()
    {
        EngineHost.RegisterScene("MainMenu", Scenes.MainMenuScene.Build);
        EngineHost.RegisterScene("LoadLevel", Scenes.LoadLevelScene.Build);
        EngineHost.RegisterScene("Garage", Scenes.GarageScene.Build);
        EngineHost.RegisterScene("Optimize", Scenes.OptimizeScene.Build);
        EngineHost.RegisterScene("0", Scenes.MapScene.Build0);
        EngineHost.RegisterScene("1", Scenes.MapScene.Build1);
    }

    public static void Start(string scene)
    {
        Register();
        EngineHost.LoadScene(scene);
        // Ten frames run before the first command is read.
        EngineHost.Frames(10);
    }

    public static void Execute(string line)
    {
        // A "quoted path" may hold spaces (the game's own names have some, e.g. "Scroll View").
        string[] w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        if (w.Length == 0) return;
        // A failing command is logged as "error: …" and the loop goes on to the next line. This
        // covers too few words, an unknown path and a bad number.
        try
        {
            switch (w[0])
            {
                case "frames": EngineHost.Frames(int.Parse(w[1])); break;
                case "call": Call(Get(w[1]), w[2], w[3], w.Skip(4).ToArray()); EngineHost.Frame(); break;
                case "click":
                    Button b = Get(w[1]).GetComponent<Button>();
                    if (b == null) EngineHost.Log("no Button: " + w[1]);
                    else if (!b.interactable) EngineHost.Log("not interactable: " + w[1]);
                    else b.onClick.Invoke();
                    EngineHost.Frame();
                    break;
                // The words after the path are joined with single spaces, so runs of spaces
                // collapse. No frame runs afterwards.
                case "type": Get(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); break;
                case "show": EngineHost.Log(Show(Get(w[1]))); break;
                case "trigger":
                    // Without a fourth word, the player's car is the other object.
                    GameObject other = w.Length > 3 ? Get(w[3]) : PlayerCar();
                    // The word names the event: "enter" gives "OnTriggerEnter". Only the first
                    // letter is raised, and an empty quoted word throws.
                    EngineHost.SendTrigger(Get(w[1]), "OnTrigger" + char.ToUpper(w[2][0]) + w[2].Substring(1), other.GetComponentInChildren<Collider>());
                    EngineHost.Frame();
                    break;
                case "collide":
                    // When the second word names no object path, the word itself goes to
                    // SendCollision.
                    GameObject with = EngineHost.FindPath(w[2]);
                    if (with != null) EngineHost.SendCollision(Get(w[1]), with);
                    else EngineHost.SendCollision(Get(w[1]), w[2]);
                    EngineHost.Frame();
                    break;
                // The plain physics never moves the car, so its body keeps this velocity until the next "speed".
                case "speed": PlayerCar().GetComponent<Rigidbody>().velocity = PlayerCar().transform.forward * (float)Convert(w[1], typeof(float)); EngineHost.Frame(); break;
                case "get": EngineHost.Log(w[2] + "." + w[3] + " = " + Read(ComponentOf(Get(w[1]), w[2]), w[3])); break;
                case "touch": EngineHost.Touch(Get(w[1])); EngineHost.Frames(2); break;
                // Any answer but "yes" is a no.
                case "dialog": MobileNativeDialog.AnswerOpen(w[1] == "yes"); EngineHost.Frame(); break;
                // "saves new" answers with no name; any other second word takes the name from the
                // third word.
                case "saves": GooglePlaySavedGamesManager.AnswerPicker(w[1] == "new" ? null : w[2]); EngineHost.Frames(2); break;
                case "remote":
                    if (w[1] == "join")
                    {
                        // The other player has a brainCloud profile of its own; its id is the player's "UserId".
                        string userId = BrainCloud.BrainCloudClient.AddPlayer(Guid.NewGuid().ToString(), "", w[2]);
                        int id = PhotonNetwork.RemoteJoin(w[2], new ExitGames.Client.Photon.Hashtable { { "UserId", userId } });
                        EngineHost.Log("remote " + id + " joined (UserId " + userId + ")");
                        // Only a join that returned an id above 0 marks the profile online in the
                        // room.
                        if (id > 0) InRoom(userId, PhotonNetwork.room.name);
                    }
                    else if (w[1] == "leave")
                    {
                        // The player is looked up before RemoteLeave, so its UserId can still be
                        // read after it has left; a player without a UserId is only removed.
                        int gone = int.Parse(w[2]);
                        PhotonPlayer p = PhotonNetwork.playerList.FirstOrDefault(x => x.ID == gone);
                        PhotonNetwork.RemoteLeave(gone);
                        if (p != null && p.customProperties["UserId"] != null) InRoom((string)p.customProperties["UserId"], "");
                    }
                    else PhotonNetwork.RemoteRpc(int.Parse(w[2]), w[3], w.Skip(4).ToArray<object>());
                    EngineHost.Frames(2);
                    break;
                case "scene": EngineHost.LoadScene(w[1]); EngineHost.Frames(2); break;
                case "quit": EngineHost.QuitRequested = true; break;
                default: EngineHost.Log("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            // Methods run through reflection throw a TargetInvocationException around the real
            // error, so the inner exception is logged instead.
            EngineHost.Log("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
        }
    }

    public static GameObject Get(string path)
    {
        GameObject go = EngineHost.FindPath(path);
        if (go == null) throw new ArgumentException("no object " + path);
        return go;
    }

    // While in a room, a player is online and its summary data names the room, as its own game sets them ("" once out).
    static void InRoom(string userId, string room)
    {
        BrainCloud.BrainCloudClient.ActAs(userId, () => BrainCloud.BrainCloudClient.Instance.PlayerStateService.UpdateSummaryFriendData("{ \"room_name\" : \"" + room + "\", \"avatar\" : \"0\" }"));
        // A player counts as online exactly while its room name is not empty.
        BrainCloud.BrainCloudClient.SetOnline(userId, room != "");
    }

    static GameObject PlayerCar()
    {
        // "car" may be a static or an instance field; an instance field is read from the
        // MainScript found in the scene.
        FieldInfo car = typeof(MainScript).GetField("car", BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        object value = car.IsStatic ? car.GetValue(null) : car.GetValue(UnityEngine.Object.FindObjectOfType<MainScript>());
        return (GameObject)value;
    }

    static Component ComponentOf(GameObject go, string component)
    {
        // This matches the short or the full type name; no match throws.
        return go.GetComponents<Component>().First(x => x.GetType().Name == component || x.GetType().FullName == component);
    }

    public static object Call(GameObject go, string component, string method, string[] args)
    {
        Component c = ComponentOf(go, component);
        // This takes the first public method with that name and that many parameters. Overloads of
        // equal length resolve to whichever one reflection lists first. A static method runs
        // without the component.
        MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .First(x => x.Name == method && x.GetParameters().Length == args.Length);
        object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        return m.Invoke(m.IsStatic ? null : c, values);
    }

    // A field's or property's value, public or not; "a.b" reads b of a's value.
    static object Read(object o, string member)
    {
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        foreach (string name in member.Split('.'))
        {
            FieldInfo f = o.GetType().GetField(name, all);
            // A field wins over a property of the same name, and non-public members are reached
            // too. A missing member or a null value partway through throws.
            o = f != null ? f.GetValue(o) : o.GetType().GetProperty(name, all).GetValue(o);
        }
        return o;
    }

    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s);
        // Only "true" and "1" give true; any other word, "True" included, gives false.
        if (t == typeof(bool)) return s == "true" || s == "1";
        // With the invariant culture, "2.5" parses the same under every system locale.
        return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string Show(GameObject go)
    {
        // The output reads, for example: Start active interactable=True children=[Text].
        string s = go.name + (go.activeInHierarchy ? " active" : " inactive");
        Text text = go.GetComponent<Text>();
        if (text != null) s += " text=\"" + text.text + "\"";
        InputField field = go.GetComponent<InputField>();
        if (field != null) s += " input=\"" + field.text + "\"";
        Image image = go.GetComponent<Image>();
        if (image != null) s += " sprite=" + (image.sprite != null ? image.sprite.name : "none") + " fill=" + image.fillAmount;
        Selectable sel = go.GetComponent<Selectable>();
        if (sel != null) s += " interactable=" + sel.interactable;
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) s += " on=" + toggle.isOn;
        if (go.transform.childCount > 0)
            s += " children=[" + string.Join(", ", Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name)) + "]";
        return s;
    }
}
