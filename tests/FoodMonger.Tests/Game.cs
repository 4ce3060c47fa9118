using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes as the game does: a scene is loaded, then frames are stepped with the input held.
static class Game
{
    // The scene is built; its first frame is the next one.
    public static void Load(string scene, int seed = 1)
    {
        Scenes.Register();
        // Input is static, so axes held by an earlier test are released.
        foreach (var name in new[] { "Horizontal", "Vertical", "Fire1", "mouse 0" }) Input.Set(name, 0);
        // A fixed seed repeats spawns, destinations and items between runs.
        UnityEngine.Random.InitState(seed);
        SceneManager.LoadScene(scene);
        Frames(1);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Step();
    }

    /// <summary>
    /// This rounds to whole frames; for example, 0.5 s at 0.02 s per frame is 25 frames.
    /// </summary>
    public static void Seconds(float s) => Frames((int)Math.Round(s / Time.deltaTime));

    public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    public static void Mouse(float x, float y) => Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, -10));

    public static string Played(string name) => string.Join(" ", Get<AudioSource>(name).played.Select(c => c.name));

    // A mosquito that stays where it is put.
    public static GameObject Park(GameObject mosquito, Vector2 at)
    {
        // Speed 0 keeps it still while SetaDestino keeps changing its destination.
        mosquito.GetComponent<NavMeshAgent2D>().speed = 0;
        mosquito.transform.position = at;
        return mosquito;
    }

    public static void KillWave()
    {
        foreach (var m in Tagged("Inimigo")) m.GetComponent<InimigoScript>().Morre();
    }
}
