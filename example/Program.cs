// The start: plays the Unity host's part for the game's scripts. It loads Home, runs frames and
// reads commands from standard input, one a line (see the README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        bool running = true;
        // Once quitting fires, the loop stops before reading another line, and the check after the
        // loop skips a second Quit.
        Application.quitting += () => running = false;
        // Prefs load before Home does, so Awake methods such as TextData's already read the saved
        // gold and pet counts.
        PlayerPrefs.Load(Path.Combine(Environment.CurrentDirectory, "game.prefs"));
        SceneManager.LoadScene("Home");
        PlayerLoop.RunFrame();
        Screen();
        string line;
        while (running && (line = Console.ReadLine()) != null)
        {
            // Empty pieces are dropped, so runs of spaces count as one and a blank line is skipped
            // with no echo and no frame.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                // screen, quit, frames and unknown words continue past the frame at the bottom,
                // while scene, call, touch and leave break out to it, so their effects get one
                // more frame before the next command.
                switch (words[0])
                {
                    case "screen":
                        Screen();
                        continue;
                    case "quit":
                        Application.Quit();
                        continue;
                    case "scene":
                        SceneManager.LoadScene(words[1]);
                        break;
                    case "call":
                        Call(words[1], words.Skip(2).ToArray());
                        break;
                    case "touch":
                    case "leave":
                        Trigger(words[0] == "touch" ? "OnTriggerEnter2D" : "OnTriggerExit2D", words[1], words[2]);
                        break;
                    case "frames":
                        // Invariant culture makes "0.5" parse the same way in any locale.
                        float seconds = words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0.1f;
                        // Runs N frames in all, the last one below the loop: "frames 3" runs two
                        // here and one after, and "frames 0" still runs one.
                        for (int i = 1; i < int.Parse(words[1]); i++)
                        {
                            PlayerLoop.RunFrame(seconds);
                        }
                        PlayerLoop.RunFrame(seconds);
                        continue;
                    default:
                        Console.WriteLine("commands: scene NAME | call TYPE.MEMBER [ARG] | touch A B | leave A B | frames N [SECONDS] | screen | quit");
                        continue;
                }
            }
            catch (Exception e)
            {
                // Reflection wraps a called method's exception in TargetInvocationException, so
                // the inner one, the game's own error, is printed. After any error the frame below
                // still runs, even for commands that would otherwise continue.
                Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
            PlayerLoop.RunFrame();
        }
        if (running)
        {
            Application.Quit();
        }
    }

    /// <summary>Invokes a method as a UI button does, or prints or sets a field or property, on the active component of that type.</summary>
    private static void Call(string target, string[] args)
    {
        string[] parts = target.Split('.');
        // A target with no dot throws when parts[1] is read. The type is found by its simple name
        // among the types of the assembly holding Scenes, and the first match wins.
        Type type = typeof(Scenes).Assembly.GetTypes().First(t => t.Name == parts[0]);
        // Component types act on an active instance. Other types, such as the static GameConfig,
        // get a null instance and so reach only static members.
        object instance = typeof(Component).IsAssignableFrom(type) ? Object.FindObjectOfType(type) : null;
        if (instance == null && typeof(Component).IsAssignableFrom(type))
        {
            Console.WriteLine("no active " + type.Name);
            return;
        }
        // Overloads are ranked by how far their parameter count is from the argument count: with
        // one argument, ShowPage(string) (distance 0) beats ShowPage(string, bool) (distance 1).
        // Property accessors are named get_X and set_X, so a property name falls through to the
        // member branch.
        MethodInfo[] methods = type.GetMethods().Where(m => m.Name == parts[1]).OrderBy(m => Math.Abs(m.GetParameters().Length - args.Length)).ToArray();
        if (methods.Length > 0)
        {
            ParameterInfo[] parameters = methods[0].GetParameters();
            object result = methods[0].Invoke(instance, parameters.Select((p, i) => Convert(i < args.Length ? args[i] : null, p.ParameterType)).ToArray());
            if (methods[0].ReturnType != typeof(void))
            {
                Console.WriteLine("= " + result);
            }
            return;
        }
        // No method matched, so the first public field or property of that name is used; if there
        // is none, First throws.
        MemberInfo member = type.GetMember(parts[1]).First();
        Type valueType = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
        // With no argument the value is printed; otherwise the first argument is converted and
        // assigned, and any further ones are ignored.
        if (args.Length == 0)
        {
            Console.WriteLine("= " + (member is FieldInfo field ? field.GetValue(instance) : ((PropertyInfo)member).GetValue(instance)));
        }
        else if (member is FieldInfo field)
        {
            field.SetValue(instance, Convert(args[0], valueType));
        }
        else
        {
            ((PropertyInfo)member).SetValue(instance, Convert(args[0], valueType));
        }
    }

    /// <summary>
    /// Null text, as from a missing argument, gives the type's default (0 or false) or null. Enums
    /// parse by name, and everything else goes through ChangeType with invariant culture, so "1.5"
    /// gives 1.5 in any locale.
    /// </summary>
    private static object Convert(string text, Type type)
    {
        if (text == null)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Tells the two objects' scripts that they meet or part, as physics would.</summary>
    private static void Trigger(string message, string first, string second)
    {
        GameObject a = GameObject.Find(first);
        GameObject b = GameObject.Find(second);
        Collider2D aCollider = a == null ? null : a.GetComponent<Collider2D>();
        Collider2D bCollider = b == null ? null : b.GetComponent<Collider2D>();
        if (aCollider == null || bCollider == null || !aCollider.enabled || !bCollider.enabled)
        {
            Console.WriteLine(first + " and " + second + " don't collide: each needs an active object with an enabled collider");
            return;
        }
        // Each side gets the other's collider, as both sides of a trigger contact are told; the
        // first object hears first.
        a.SendMessage(message, bCollider);
        b.SendMessage(message, aCollider);
    }

    private static void Screen()
    {
        Console.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Print(root, 0);
        }
    }

    /// <summary>
    /// Prints one line per object, indented two spaces per level, then recurses into its children;
    /// an object that is itself inactive is skipped along with its whole subtree.
    /// </summary>
    private static void Print(GameObject go, int depth)
    {
        if (!go.activeSelf)
        {
            return;
        }
        string shown = new string(' ', 2 * depth) + go.name;
        foreach (Component component in go.GetComponents<Component>())
        {
            if (component is Text text)
            {
                shown += " \"" + text.text + "\"";
            }
            if (component is Image image && image.color == Color.gray)
            {
                shown += " grey";
            }
            if (component is Slider slider)
            {
                // At most two decimals: 0.5 prints as 0.5 and one third as 0.33.
                shown += " value " + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
            }
            if (component is Animator animator && animator.currentState != null)
            {
                shown += " playing " + animator.currentState;
            }
            if (component is Behaviour behaviour && !behaviour.enabled)
            {
                shown += " " + component.GetType().Name + " disabled";
            }
        }
        if (!(go.transform is RectTransform))
        {
            shown += " at " + go.transform.position + " scale " + go.transform.localScale;
        }
        Console.WriteLine(shown);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Print(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
