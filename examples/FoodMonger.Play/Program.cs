// The host's part: starts at the splash and plays the commands of standard input, one a line, printing
// after each what the screen shows. The first argument, if any, seeds Random.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Run turns each input line into one action: held values for axes, mouse or fire, a run of frames,
/// or a call on the first GUIScript it finds. It returns false for anything it cannot carry out, so
/// Main prints the line as skipped rather than a snapshot. Values set by axes, mouse and fire stay
/// in Input on later lines until they are set again. Within Run, only wait and click advance time.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        // A first argument that is not an integer makes int.Parse throw before any scene loads.
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        SceneManager.LoadScene("splash");
        Engine.Step();
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) ? Show() : "skipped: " + line);
    }

    static bool Run(string[] w)
    {
        if (w.Length == 0) return false;
        // Each word after the command becomes a float, or NaN where it does not parse: "wait 3"
        // gives [3] and "wait x" gives [NaN].
        float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : float.NaN).ToArray();
        // Click is exempt because its word is a scene name, not a number.
        if (n.Any(float.IsNaN) && w[0] != "click") return false;
        var gui = UnityEngine.Object.FindObjectsOfType<GUIScript>().FirstOrDefault();
        switch (w[0])
        {
            // The loop runs while i < n, so "wait 2.5" steps three frames (i = 0, 1, 2), and "wait
            // 0" steps none but still succeeds.
            case "wait" when n.Length == 1:
                for (int i = 0; i < n[0]; i++) Engine.Step();
                return true;
            case "axes" when n.Length == 2:
                Input.Set("Horizontal", n[0]);
                Input.Set("Vertical", n[1]);
                return true;
            case "mouse" when n.Length == 2 && Camera.main != null:
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(n[0], n[1], Camera.main.transform.position.z));
                return true;
            case "fire" when n.Length == 1:
                // Both names are set so that scripts reading Fire1 or mouse button 0 see the
                // press; "fire 0" releases both.
                Input.Set("Fire1", n[0]);
                Input.Set("mouse 0", n[0]);
                return true;
            case "click" when w.Length == 2 && gui != null:
                gui.CarregaCena(w[1]);
                Engine.Step();
                Engine.Step();
                return true;
            case "link" when gui != null:
                gui.LinkSite();
                return true;
        }
        return false;
    }

    // One line: scene, time, visible texts, the retry panel, the player, the mosquitos, the family, the repellents.
    public static string Show()
    {
        string line = $"{SceneManager.GetActiveScene().name} t={Time.time:0.00}";
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled))
            line += $" {text.gameObject.name}=\"{text.text}\"";
        // Find sees only active objects, so RETRY marks the retry panel while it is shown.
        if (GameObject.Find("PainelRetry") != null) line += " RETRY";
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
            line += $" | player {(Vector2)player.transform.position}" + (player.GetComponent<PlayerScript>().protegido ? " shielded" : "");
        line += " | mosquitos" + string.Concat(GameObject.FindGameObjectsWithTag("Inimigo").Select(g => " " + (Vector2)g.transform.position));
        foreach (var g in GameObject.FindGameObjectsWithTag("Aliado"))
            line += $" | {g.name} {(Vector2)g.transform.position}" + (g.GetComponent<AliadoScript>().doente ? " sick" : "");
        foreach (var g in GameObject.FindGameObjectsWithTag("Repelente"))
            line += $" | repelente {(Vector2)g.transform.position}";
        return line;
    }
}
