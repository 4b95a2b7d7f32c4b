// The start: does Unity's part as host. Loads the main menu, runs one second, then takes one
// command a line (see README) until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Console.Write(Start());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) Console.Write(Execute(line));
        }
    }

    /// <summary>
    /// Registers the scenes, loads scene 0 and runs one second; gives the screen.
    /// </summary>
    public static string Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Run(1);
        return Screen("start");
    }

    /// <summary>
    /// "wait SECONDS", or "OBJECT METHOD [ARG]" as a button or a trigger would call it; gives the
    /// command and the screen, or one error line.
    /// </summary>
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words[0] == "wait" && words.Length == 2)
            {
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return Screen(line);
            }
            GameObject target = Find(words[0]);
            if (!target) return "error: no object " + words[0] + "\n";
            string arg = words.Length > 2 ? words[2] : null;
            foreach (object receiver in new object[] { target }.Concat(Object.FindObjectsOfType<Component>(true).Where(c => c.gameObject == target)))
            {
                MethodInfo method = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m =>
                    m.Name == words.ElementAtOrDefault(1) && (m.IsPublic || m.Name.StartsWith("OnTrigger")) && m.GetParameters().Length == (arg == null ? 0 : 1));
                if (method == null) continue;
                object[] args = arg == null ? null : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
                // The engine sends no trigger from a disabled collider or an inactive object.
                if (!(args?[0] is Collider { enabled: false } or Collider { gameObject.activeInHierarchy: false })) method.Invoke(receiver, args);
                return Screen(line);
            }
            return "error: " + words[0] + " has no method " + words.ElementAtOrDefault(1) + "\n";
        }
        catch (Exception e)
        {
            Exception cause = e is TargetInvocationException ? e.InnerException : e;
            return "error: " + cause.GetType().Name + ": " + cause.Message + "\n";
        }
    }

    /// <summary>
    /// The GameObject of that name, an active one first, else the first active object with a component
    /// of that type name.
    /// </summary>
    private static GameObject Find(string name)
    {
        GameObject named = Object.FindObjectsOfType<GameObject>(true).Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        return named ?? Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == name)?.gameObject;
    }

    private static object Convert(string arg, Type type)
    {
        if (type == typeof(GameObject)) return Find(arg);
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject named = Find(arg);
            return Object.FindObjectsOfType<Component>(true).FirstOrDefault(c => c.gameObject == named && type.IsInstanceOfType(c));
        }
        if (type.IsEnum) return Enum.Parse(type, arg);
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The command, then every active Text as "name: text" in hierarchy order.
    /// </summary>
    public static string Screen(string command)
    {
        var screen = new StringBuilder("> " + command + "\n");
        foreach (Text text in Object.FindObjectsOfType<Text>()) screen.Append("  " + text.name + ": " + text.text + "\n");
        return screen.ToString();
    }
}
