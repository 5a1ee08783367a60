// The start: plays Unity's part. Loads the game's first scene, then runs the commands read from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandardAssets.Water;

public static class Game
{
    /// <summary>
    /// Lets get, set and call reach private and static members as well as public instance ones.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    // The first scene, as the Unity editor would have it.
    public static void LoadScene()
    {
        GameObject configs = new GameObject("gameConfigs");
        gameConfigs game = configs.AddComponent<gameConfigs>();
        configs.AddComponent<GameConfigs2015>();
        configs.AddComponent<ImageLoader>();
        configs.AddComponent<Chartboost>();
        // AddComponent has already run any Awake and OnEnable of gameConfigs by this point, so
        // these references are only there from its Start on, which the first frame calls.
        game.AsyncLoaderObj = new GameObject("AsyncLoader");
        game.updatePopup = new GameObject("UpdatePopup");
        game.updatePopup.SetActive(false);

        new GameObject("FBMainMenu").AddComponent<FBMainMenu>();
        new GameObject("FBLoginButton").AddComponent<FBLoginButton>();

        GameObject trainSelection = new GameObject("TrainSelection");
        TrainSelectionHandler handler = trainSelection.AddComponent<TrainSelectionHandler>();
        handler.CoinsText = trainSelection.AddComponent<TextMesh>();
        handler.SharePopup = new GameObject("SharePopup");
        handler.SharePopup.SetActive(false);

        new GameObject("PlusButtons").AddComponent<PlusButtonsAPIExample>();

        GameObject water = new GameObject("Water");
        water.AddComponent<WaterBase>();
        water.AddComponent<GerstnerDisplace>();
    }

    static void Main()
    {
        LoadScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so a command script can carry
            // notes.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // GetBaseException unwraps the TargetInvocationException that reflection adds, so
                // the script's own message is printed; a failing command never stops the loop.
                Console.WriteLine("error: " + e.GetBaseException().Message);
            }
        }
    }

    static void Run(string line)
    {
        // Splits on whitespace but keeps quoted text as one word without its quotes: set A.b "two
        // words" gives set, A.b and two words.
        string[] words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (words[0] == "wait")
        {
            // The seconds become whole frames: with the 0.1 s frame time, wait 1 runs 10 frames
            // and wait 0.04 rounds to none.
            PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        if (words[0] == "key")
        {
            // The key name must match a KeyCode member; Input.GetKeyDown sees it during the next
            // frame only.
            PlayerLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
            return;
        }
        if (words[0] != "set" && words[0] != "get" && words[0] != "call")
        {
            Console.WriteLine("unknown command: " + words[0]);
            return;
        }
        string[] name = words[1].Split('.');
        // The type is found by its short name in the game's assembly, and the target is the first
        // component of it in the scene, or null, which still works for static members.
        Type type = typeof(gameConfigs).Assembly.GetTypes().First(t => t.Name == name[0]);
        object target = UnityEngine.Object.FindObjectOfType(type);
        string[] args = words.Skip(2).ToArray();
        if (words[0] == "call")
        {
            // The first method of that name whose parameter count admits the given arguments wins,
            // optional parameters counted; those not given take their default values.
            MethodInfo method = type.GetMethods(Members).First(m => m.Name == name[1] && args.Length <= m.GetParameters().Length && args.Length >= m.GetParameters().Count(p => !p.IsOptional));
            object[] values = method.GetParameters().Select((p, i) => i < args.Length ? To(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            object result = method.Invoke(method.IsStatic ? null : target, values);
            // Only methods that return something print a line.
            if (method.ReturnType != typeof(void)) Console.WriteLine(Show(result));
            return;
        }
        // The first member of that name is used; get prints Type.member = value.
        MemberInfo member = type.GetMember(name[1], Members)[0];
        FieldInfo field = member as FieldInfo;
        PropertyInfo property = member as PropertyInfo;
        if (words[0] == "get")
        {
            Console.WriteLine(name[0] + "." + name[1] + " = " + Show(field != null ? field.GetValue(target) : property.GetValue(target)));
        }
        else if (field != null)
        {
            field.SetValue(target, To(args[0], field.FieldType));
        }
        else
        {
            property.SetValue(target, To(args[0], property.PropertyType));
        }
    }

    // "null", a query string for a dictionary (a Graph post's fields, e.g. score=120&user=me), else the value converted.
    static object To(string value, Type type)
    {
        if (value == "null") return null;
        // score=120&user=me becomes a dictionary mapping score to 120 and user to me, both kept as
        // strings.
        if (type == typeof(System.Collections.Generic.IDictionary<string, string>)) return value.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
        // Enums parse by member name; other values go through Convert with the invariant culture,
        // so 0.5 is read with a dot whatever the machine's locale.
        return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static string Show(object value)
    {
        IEnumerable items = value as IEnumerable;
        // Strings and non-enumerable values print as they are, and null prints as empty text.
        if (value is string || items == null) return value + "";
        // Collections print their items: an int array holding 1 and 2 shows as [1, 2].
        return "[" + string.Join(", ", items.Cast<object>()) + "]";
    }
}
