using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the player's part: takes one action a line, delivers it to the scene as a click or a
/// button's bound call would, and runs the player loop until the game is at rest.
/// </summary>
public class PlayerHost
{
    /// <summary>
    /// Simulated seconds run after each action at the least, so short animations finish.
    /// </summary>
    private const float RestMinimum = 1f;
    private const float RestCap = 300f;

    private readonly GameScene scene;
    private readonly TextWriter output;

    public PlayerHost(GameScene scene, TextWriter output)
    {
        this.scene = scene;
        this.output = output;
        Application.quitting += () => Quit = true;
    }

    public bool Quit { get; private set; }

    public void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);

        if (words.Length == 0)
            return;

        bool done;

        switch (words[0])
        {
            case "click" when words.Length == 2:
                done = Click(words[1]);
                break;
            case "enter" when words.Length == 2:
                done = Pointer(words[1], ExecuteEvents.pointerEnterHandler);
                break;
            case "exit" when words.Length == 2:
                done = Pointer(words[1], ExecuteEvents.pointerExitHandler);
                break;
            case "call" when words.Length == 3 || words.Length == 4:
                done = Call(words[1], words[2], words.Length == 4 ? words[3] : null);
                break;
            case "select" when words.Length == 3 && int.TryParse(words[2], out int option):
                done = Select(words[1], option);
                break;
            case "screen" when words.Length == 1:
                foreach (string shown in Screen())
                    output.WriteLine(shown);
                return;
            case "frames" when words.Length == 2 && int.TryParse(words[1], out int frames):
                PlayerLoop.RunFrames(frames);
                return;
            default:
                output.WriteLine("Unknown action: " + line.Trim());
                return;
        }

        if (done)
            RunToRest();
    }

    /// <summary>
    /// Pointer down, up and click on the named object, to its enabled handlers.
    /// </summary>
    public bool Click(string name)
    {
        if (!Pointer(name, ExecuteEvents.pointerDownHandler))
            return false;

        GameObject target = Find(name);
        PointerEventData data = new PointerEventData();
        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
        return true;
    }

    public bool Pointer<T>(string name, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        GameObject target = Find(name);

        if (target == null)
            return false;

        ExecuteEvents.Execute(target, new PointerEventData(), handler);
        return true;
    }

    /// <summary>
    /// Calls a method of a component on the named object, with an optional int, float or string
    /// argument, as a button's OnClick binding or an editor context-menu item does.
    /// </summary>
    public bool Call(string name, string methodName, string argument = null)
    {
        GameObject target = Find(name);

        if (target == null)
            return false;

        foreach (Component component in target.GetComponents<Component>())
        {
            foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] parameters = method.GetParameters();

                if (method.Name != methodName || parameters.Length != (argument == null ? 0 : 1))
                    continue;

                object[] arguments = argument == null
                    ? new object[0]
                    : new[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };

                try
                {
                    method.Invoke(component, arguments);
                }
                catch (TargetInvocationException exception)
                {
                    UnityEngine.Debug.LogException(exception.InnerException);
                }

                return true;
            }
        }

        output.WriteLine("No method " + methodName + " on " + name);
        return false;
    }

    public bool Select(string name, int option)
    {
        TMP_Dropdown dropdown = Find(name)?.GetComponent<TMP_Dropdown>();

        if (dropdown == null)
        {
            output.WriteLine("No dropdown " + name);
            return false;
        }

        dropdown.value = option;
        return true;
    }

    /// <summary>
    /// Runs the loop until the turn in progress has finished and every await it started has
    /// resumed, with a cap in simulated seconds.
    /// </summary>
    public void RunToRest()
    {
        float start = Time.time;

        while (Time.time - start < RestCap && !Quit)
        {
            PlayerLoop.RunFrame();

            if (Time.time - start >= RestMinimum && !scene.Croupier.TurnInProgress && !PlayerLoop.HasPendingWork)
                return;
        }
    }

    /// <summary>
    /// The active object with this name, or its copy made by Instantiate.
    /// </summary>
    public GameObject Find(string name)
    {
        GameObject found = Find(scene.Root.transform, name) ?? Find(scene.Root.transform, name + "(Clone)");

        if (found == null)
            output.WriteLine("No active object " + name);

        return found;
    }

    private static GameObject Find(Transform parent, string name)
    {
        if (!parent.gameObject.activeInHierarchy)
            return null;

        if (parent.name == name)
            return parent.gameObject;

        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject found = Find(parent.GetChild(i), name);

            if (found != null)
                return found;
        }

        return null;
    }

    /// <summary>
    /// What the screen shows: each visible text and the fill of each visible filled image, by
    /// object name. An object is visible when it is active and nothing up its chain is at zero
    /// scale.
    /// </summary>
    public List<string> Screen()
    {
        List<string> lines = new List<string>();
        Collect(scene.Root.transform, lines);
        return lines;
    }

    private static void Collect(Transform transform, List<string> lines)
    {
        if (!transform.gameObject.activeInHierarchy || transform.localScale == Vector3.zero)
            return;

        TMP_Text text = transform.GetComponent<TMP_Text>();

        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            lines.Add(transform.name + ": " + Regex.Replace(text.text, "<[^>]*>", string.Empty).Replace("\n", " / "));

        Image image = transform.GetComponent<Image>();

        if (image != null && image.enabled && image.type == Image.Type.Filled && image.fillAmount > 0f)
            lines.Add(transform.name + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));

        for (int i = 0; i < transform.childCount; i++)
            Collect(transform.GetChild(i), lines);
    }
}
