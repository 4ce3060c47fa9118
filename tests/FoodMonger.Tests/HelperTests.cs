/*
 * Tests the Move and MoveUpDown helpers apart from the game. Each test registers its own scene
 * builder with the SceneManager stub, loads it and runs one frame so the scene is built. It then
 * steps fixed frame counts and checks the object's position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The two helpers, each in a scene of one object.
public class HelperTests
{
    /// <summary>
    /// The main camera sits at z = -10 and carries the MainCamera tag, so that Camera.main finds it
    /// and mouse points can be converted with WorldToScreenPoint.
    /// </summary>
    static GameObject Scene(string name)
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        return new GameObject(name);
    }

    [Fact]
    public void MoveSendsItsAgentToTheMouseWhileTheButtonIsHeld()
    {
        NavMeshAgent2D agent = null;
        // The builder captures agent, so the test can read the agent after the scene builds.
        SceneManager.Register("move", () =>
        {
            var g = Scene("Walker");
            agent = g.AddComponent<NavMeshAgent2D>();
            agent.speed = 5;
            g.AddComponent<Move>();
        });
        SceneManager.LoadScene("move");
        Game.Frames(1);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(2, 1, -10));
        Input.Set("mouse 0", 1);
        Game.Frames(50);
        // Exact equality holds because NavMeshAgent2D snaps to its target once the remaining
        // distance fits in one step. At speed 5, the sqrt(5), about 2.24, units to (2, 1) must be
        // covered within 50 frames.
        Assert.Equal(new Vector2(2, 1), (Vector2)agent.transform.position);

        Input.Set("mouse 0", 0);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(-3, 0, -10));
        Game.Frames(50);
        // With the button released, the new mouse point is not sent to the agent, so it stays at
        // (2, 1).
        Assert.Equal(new Vector2(2, 1), (Vector2)agent.transform.position);
    }

    [Fact]
    public void MoveUpDownGoesUpThenDownAfterItsInterval()
    {
        MoveUpDown mover = null;
        SceneManager.Register("updown", () => mover = Scene("Bob").AddComponent<MoveUpDown>());
        SceneManager.LoadScene("updown");
        Game.Frames(1);
        Game.Frames(50);
        // Bob is expected at y = 1 after 50 frames, at 1.5 after 24 more, and back at 0.5 after 50
        // beyond that.
        Assert.Equal(1f, mover.transform.position.y, 0.1f);
        Game.Frames(24);
        Assert.Equal(1.5f, mover.transform.position.y, 0.1f);
        Game.Frames(50);
        Assert.Equal(0.5f, mover.transform.position.y, 0.1f);
    }
}
