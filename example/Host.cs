/*
 * Drives the scenes from text commands. Start registers the two scene builders with Engine, loads
 * scene 0 and runs one frame. Run then splits each line into words, finds the named objects by
 * path and carries out the command. Time passes only through Step, which sends OnTriggerStay to
 * each recorded contact pair and then advances Engine by one fixed frame, so wait and key are the
 * commands that run frames. The touching list is shared by touch, leave and Step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// 30 frames per simulated second, so wait 1 runs 30 frames.
    /// </summary>
    public const float FrameLength = 1 / 30f;
    /// <summary>
    /// Pairs put in contact by touch. Step sends them OnTriggerStay each frame until leave removes
    /// them or either object tests false.
    /// </summary>
    static readonly List<(GameObject, GameObject)> touching = new List<(GameObject, GameObject)>();
    /// <summary>
    /// For send with Buttons and an argument, this names the button that must be active and
    /// interactable before the message goes out; for example, BuyStore needs BuyButton.
    /// </summary>
    static readonly Dictionary<string, string> clickedBy = new Dictionary<string, string>
    {
        ["StoreNext"] = "NextButton", ["StorePrev"] = "PrevButton", ["RoleNext"] = "NextButton2", ["RolePrev"] = "PrevButton2",
        ["SteeringControl"] = "steeringControl", ["ButtonControl"] = "ButtonControl", ["BuyStore"] = "BuyButton", ["EquipStore"] = "EquipButton",
        ["BuyRole"] = "BuyButton2", ["EquipRole"] = "EquipButton2",
    };

    public static void Start()
    {
        // Cleared so a restart carries no contacts over.
        touching.Clear();
        // Scene 0 is the main menu and scene 1 the city.
        Engine.scenes = new Action[] { MainMenuScene.Build, CityScene.Build };
        Engine.Load(0);
        Step();
    }

    public static void Run(string line)
    {
        // A # anywhere, even inside quotes, ends the command.
        int comment = line.IndexOf('#');
        List<string> words = Words(comment < 0 ? line : line.Substring(0, comment));
        if (words.Count == 0) return;
        // Numbers line up with the words after the command, and non-numbers become NaN: move
        // Player 1 0 5 gives NaN, 1, 0, 5. Invariant culture makes 1.5 parse under any locale.
        float[] numbers = words.Skip(1).Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        // Word 1 names an object for every command except wait, key and mouse; only touch and
        // leave name a second object.
        GameObject first = words.Count > 1 && words[0] != "wait" && words[0] != "key" && words[0] != "mouse" ? Find(words[1]) : null;
        GameObject second = words.Count > 2 && (words[0] == "touch" || words[0] == "leave") ? Find(words[2]) : null;
        switch (words[0])
        {
            case "wait" when words.Count == 2 && !float.IsNaN(numbers[0]):
                Wait(numbers[0]);
                return;
            // The key name must parse as a KeyCode, case-sensitive. The key is down for one frame
            // and up for the next, and each set is cleared after its frame.
            case "key" when words.Count == 2 && Enum.TryParse(words[1], out KeyCode key):
                Input.keysDown.Add(key);
                Step();
                Input.keysDown.Clear();
                Input.keysUp.Add(key);
                Step();
                Input.keysUp.Clear();
                return;
            // Sets the position only; no frame runs.
            case "mouse" when words.Count == 3 && !numbers.Any(float.IsNaN):
                Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                return;
        }
        // Checked before the object lookup because PlayerPrefs names a file, not an object. The
        // file is PLAYERPREFS or playerprefs.txt, printed sorted, with nothing printed if it is
        // missing.
        if (words.Count > 1 && words[1] == "PlayerPrefs" && words[0] == "show")
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
            foreach (string pref in File.Exists(path) ? File.ReadAllLines(path).OrderBy(p => p) : Enumerable.Empty<string>()) Console.WriteLine(pref);
            return;
        }
        // Every remaining command with an argument needs its object to exist.
        if (words.Count > 1 && !first) { Console.WriteLine("no object " + words[1]); return; }
        if (words.Count > 2 && (words[0] == "touch" || words[0] == "leave") && !second) { Console.WriteLine("no object " + words[2]); return; }
        switch (words[0])
        {
            // An inactive target only prints a warning; the message is still sent.
            case "send" when words.Count == 3 || words.Count == 4:
                if (!first.activeInHierarchy) Console.WriteLine(first.name + " is inactive: nothing sent");
                GameObject button = words[2] == "Buttons" && words.Count == 4 && clickedBy.ContainsKey(words[3]) ? Find(clickedBy[words[3]]) : null;
                // Blocked only when the button is inactive or has a Button that is not
                // interactable; an object with no Button passes.
                if (button && (!button.activeInHierarchy || button.GetComponent<Button>()?.interactable == false)) { Console.WriteLine(button.name + " cannot be clicked: nothing sent"); return; }
                first.SendMessage(words[2], words.Count == 4 ? words[3] : null);
                return;
            case "touch" when words.Count == 3:
                // Both sides need an active object with an enabled collider. Enter then goes to
                // each side with the other's collider.
                if (!Touchable(first) || !Touchable(second)) { Console.WriteLine("cannot touch: both need an active object with an enabled collider"); return; }
                touching.Add((first, second));
                Trigger(first, second, "OnTriggerEnter");
                return;
            case "leave" when words.Count == 3:
                // Drops the pair in either order; exit is sent even if the pair was never
                // recorded.
                touching.RemoveAll(pair => pair == (first, second) || pair == (second, first));
                Trigger(first, second, "OnTriggerExit");
                return;
            case "state" when words.Count == 4 && (words[3] == "enter" || words[3] == "exit"):
                var animator = first.GetComponent<Animator>();
                if (!animator) { Console.WriteLine(first.name + " has no animator"); return; }
                // A behaviour named after the state runs its enter or exit hook against the
                // object's animator. Any exception goes to Engine.Log, so the run continues.
                var state = new AnimatorBehaviour { name = words[2] };
                try
                {
                    if (words[3] == "enter") state.OnStateEnter(animator, new AnimatorStateInfo(), 0);
                    else state.OnStateExit(animator, new AnimatorStateInfo(), 0);
                }
                catch (Exception e)
                {
                    Engine.Log(e);
                }
                return;
            // numbers[0] is the object name, so the coordinates are numbers[1] to numbers[3].
            case "move" when words.Count == 5 && !numbers.Skip(1).Any(float.IsNaN):
                first.transform.position = new Vector3(numbers[1], numbers[2], numbers[3]);
                return;
            case "show" when words.Count == 2:
                Show(first, "");
                return;
        }
        // Also reached by a known command given the wrong number of words.
        Console.WriteLine("unknown command: " + line.Trim());
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole frames: 0.5 seconds runs 15 frames and 0.01 runs none.
        for (int i = 0; i < Math.Round(seconds / FrameLength); i++) Step();
    }

    static void Step()
    {
        // Contacts with an object that tests false are dropped first. Stay then fires only while
        // both sides are touchable, iterating a copy so receivers may change the list.
        touching.RemoveAll(pair => !pair.Item1 || !pair.Item2);
        foreach (var (a, b) in touching.ToList())
            if (Touchable(a) && Touchable(b)) Trigger(a, b, "OnTriggerStay");
        Engine.Frame(FrameLength);
    }

    static bool Touchable(GameObject go)
    {
        Collider collider = go.GetComponent<Collider>();
        return go.activeInHierarchy && collider && collider.enabled;
    }

    static void Trigger(GameObject a, GameObject b, string message)
    {
        // DontRequireReceiver lets either object lack a handler.
        a.SendMessage(message, b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        b.SendMessage(message, a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Splits on spaces and tabs. A word opening with a quote runs to the next quote, without the
    /// quotes, or to the end if unclosed: send "Main Menu" X gives send, Main Menu, X.
    /// </summary>
    static List<string> Words(string line)
    {
        var words = new List<string>();
        for (int i = 0; i < line.Length; i++)
        {
            if (char.IsWhiteSpace(line[i])) continue;
            int end = line[i] == '"' ? line.IndexOf('"', i + 1) : line.IndexOfAny(new[] { ' ', '\t' }, i);
            if (end < 0) end = line.Length;
            words.Add(line[i] == '"' ? line.Substring(i + 1, end - i - 1) : line.Substring(i, end - i));
            i = end;
        }
        return words;
    }

    /// <summary>
    /// Slash path: the first name is matched among Engine.Objects, then each later part is a child
    /// index if numeric or a child name otherwise, as in Missions/Level1/0. A missing step gives
    /// null.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject found = Pick(Engine.Objects.Where(go => go.name == names[0]));
        foreach (string name in names.Skip(1))
        {
            if (!found) return null;
            Transform parent = found.transform;
            IEnumerable<GameObject> children = Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject);
            found = int.TryParse(name, out int index) ? (index < parent.childCount ? parent.GetChild(index).gameObject : null) : Pick(children.Where(go => go.name == name));
        }
        return found;
    }

    static GameObject Pick(IEnumerable<GameObject> matches)
    {
        // First active match, else the first match, else null.
        return matches.FirstOrDefault(go => go.activeInHierarchy) ?? matches.FirstOrDefault();
    }

    static void Show(GameObject go, string indent)
    {
        var line = new StringBuilder(indent + go.name + (go.activeSelf ? "" : " (inactive)"));
        if (go.tag != "Untagged") line.Append(" tag=" + go.tag);
        // Printed only when the local position is non-zero, but shown as the world position.
        if (go.transform.localPosition.magnitude > 0) line.Append(" pos=" + go.transform.position);
        Vector3 facing = go.transform.localRotation * new Vector3(0, 0, 1);
        // Heading of the local forward in degrees clockwise from +z, 0 to 359, shown when not
        // facing +z; forward (1, 0, 0) gives 90.
        if (facing.z < 0.9999f) line.Append(" facing=" + Math.Round((Math.Atan2(facing.x, facing.z) * 180 / Math.PI + 360) % 360) + "deg");
        foreach (Component component in go.GetComponents<Component>())
        {
            // The first matching case wins, so Animator and AudioSource, which derive from
            // Behaviour, must come before the catch-all Behaviour case that reports only disabled
            // ones.
            switch (component)
            {
                case Text text: line.Append(" text=\"" + text.text + "\""); break;
                case Button button: if (!button.interactable) line.Append(" not-interactable"); break;
                case Image image: line.Append((image.sprite ? " sprite=" + image.sprite.name : "") + (image.fillAmount < 1 ? " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "")); break;
                // Parameters print as name=true or name=false.
                case Animator animator: line.Append(" animator{" + string.Join(", ", animator.parameters.Select(p => p.Key + "=" + p.Value.ToString().ToLower())) + "}" + (animator.enabled ? "" : " animator-off")); break;
                case bl_MiniMapItem item: line.Append(item.iconShown ? " icon-shown" : " icon-hidden"); break;
                case AudioSource audio: line.Append(audio.isPlaying ? " playing" : " stopped"); break;
                case RCC_CarControllerV3 car: line.Append(" speed=" + Math.Round(car.speed) + "kmh" + (car.enabled ? " driven" : "")); break;
                case Rigidbody body: line.Append(" constraints=" + body.constraints + (body.isKinematic ? " kinematic" : "")); break;
                case Collider collider: if (!collider.enabled) line.Append(" collider-off"); break;
                case bl_MiniMap map: line.Append(" map-target=" + (map.m_Target ? map.m_Target.name : "none")); break;
                case bl_MMCompass compass: line.Append(" compass-target=" + (compass.Target ? compass.Target.name : "none")); break;
                case RCC_Camera camera: line.Append(" player-car=" + (camera.playerCar ? camera.playerCar.name : "none")); break;
                case FPSCounter counter: line.Append(" label=\"" + GUI.lastLabel + "\""); break;
                case DayNightBuilding building: line.Append(" textures=" + string.Join(",", building.mat.Select(m => m.mainTexture.name))); break;
                case Behaviour behaviour: if (!behaviour.enabled) line.Append(" " + behaviour.GetType().Name + "-off"); break;
            }
        }
        Console.WriteLine(line);
        // Children follow, indented two more spaces at each level.
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
