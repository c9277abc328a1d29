// The start: does Unity's part and no more. It registers the scenes, loads the title, runs frames
// at a fixed step and reads one command a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float Frame = 0.02f;

    public static void Main()
    {
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.Load("Title");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string result = Run(line);
            if (result.Length > 0) Console.WriteLine(result);
        }
    }

    public static void Wait(float seconds)
    {
        for (int i = 0, n = (int)Math.Round(seconds / Frame); i < n; i++) Engine.Step(Frame);
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Runs one command and returns what it prints.</summary>
    public static string Run(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        try
        {
            switch (a[0])
            {
                case "wait": Wait(F(a[1])); return "";
                case "screen": return Screen();
                case "axis": Input.horizontal = F(a[1]); return "";
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(a[1]));
                    Engine.Step(Frame);
                    return "";
                case "tap":
                    var point = a.Length > 2 ? new Vector3(F(a[1]), F(a[2]), 0) : Vector3.zero;
                    Input.PressMouse(point);
                    Engine.Step(Frame);
                    Input.ReleaseMouse(point);
                    Engine.Step(Frame);
                    return "";
                case "click": return Click(a);
                case "down": case "drag": case "up": return Pointer(a);
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            return "bad command: " + line;
        }
        return "unknown command: " + a[0];
    }

    static string Click(string[] a)
    {
        GameObject go = Engine.Find(a[1]);
        if (go == null) return "no active object: " + a[1];
        foreach (Component c in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == a[2] && x.GetParameters().Length == (a.Length > 3 ? 1 : 0));
            if (m == null) continue;
            object result = m.Invoke(c, a.Length > 3 ? new object[] { int.Parse(a[3]) } : null);
            if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            Engine.Step(Frame);
            return "";
        }
        return "no method " + a[2] + " on " + a[1];
    }

    static string Pointer(string[] a)
    {
        if (float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
        {
            var point = new Vector3(x, F(a[2]), 0);
            if (a[0] == "down") Input.PressMouse(point);
            else if (a[0] == "up") Input.ReleaseMouse(point);
            else Input.mousePosition = point;
            Engine.Step(Frame);
            return "";
        }
        GameObject go = Engine.Find(a[1]);
        if (go == null) return "no active object: " + a[1];
        var data = new PointerEventData { position = a.Length > 3 ? new Vector2(F(a[2]), F(a[3])) : (Vector2)go.transform.position };
        foreach (Component c in go.GetComponents<Component>())
        {
            if (a[0] == "down" && c is IPointerDownHandler d) d.OnPointerDown(data);
            if (a[0] == "drag" && c is IDragHandler g) g.OnDrag(data);
            if (a[0] == "up" && c is IPointerUpHandler u) u.OnPointerUp(data);
        }
        Engine.Step(Frame);
        return "";
    }

    /// <summary>What the screen shows: texts, bars, animated objects (turned: their angle about y) and the sounds since last time.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder($"== {SceneManager.current} t={Time.time:0.00}s\n");
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (go.GetComponent<Text>() is Text t && t.text.Length > 0) sb.Append($"text {go.name}: {t.text}\n");
            if (go.GetComponent<Image>() is Image i) sb.Append($"bar {go.name}: {i.fillAmount * 100:0}%\n");
            if (go.GetComponent<Animator>() is Animator anim)
            {
                float turn = go.transform.eulerAngles.y;
                sb.Append($"{go.name} ({go.transform.position.x:0.0}, {go.transform.position.y:0.0}){(turn != 0 ? $" turned {turn:0}" : "")} {anim.stateName}\n");
            }
        }
        if (AudioSource.played.Count > 0) sb.Append("sounds: " + string.Join(", ", AudioSource.played) + "\n");
        AudioSource.played.Clear();
        return sb.ToString().TrimEnd();
    }
}
