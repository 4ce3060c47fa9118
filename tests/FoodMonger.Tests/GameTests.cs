/*
 * Exercises each feature of the game end to end. Each test loads one of the example's scenes
 * through Game.Load, which fixes the random seed and releases every input. It then steps frames or
 * seconds while holding inputs through the Input stub, and checks positions, texts, played clips,
 * tags and component flags of objects found by name. Game.Seconds rounds a duration to whole
 * frames, so timed behaviour is pinned by a pair of checks, one before and one after the expected
 * moment. The tests share static engine state such as the scene registry, Input, Cursor and
 * Screen, and the assembly disables parallel tests, so they run one at a time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test for each part of the game, through the example's scenes.
public class GameTests
{
    /// <summary>
    /// Reads the name the SceneManager stub stores when it applies a pending load, so a LoadScene
    /// call shows up here only after the next frame has run.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void SplashFadesEachLogoThenLoadsTheMenu()
    {
        Game.Load("splash");
        var logo = Game.Get<Image>("Logo");
        // Half a second into the fade-in, the logo's alpha is expected near half, within 0.05.
        Game.Seconds(0.5f);
        Assert.Equal(0.5f, logo.color.a, 0.05f);
        Assert.Equal("logo estudio", logo.sprite.name);
        Game.Seconds(2);
        Assert.Equal(1f, logo.color.a);
        Game.Seconds(1.5f);
        Assert.InRange(logo.color.a, 0.2f, 0.8f);
        Assert.Equal("", Game.Played("Splash"));
        Game.Seconds(0.4f);
        Assert.Equal("tema", Game.Played("Splash"));
        Game.Seconds(1);
        Assert.Equal("logo game jam", logo.sprite.name);
        // The switch to the menu is bracketed: the scene is still splash after 4.1 more seconds
        // and has become intro within a further 0.2.
        Game.Seconds(4.1f);
        Assert.Equal("splash", Scene);
        Game.Seconds(0.2f);
        Assert.Equal("intro", Scene);
    }

    [Fact]
    public void MenuSetsTheWindowResetsTheCursorLinksAndLoadsTheGame()
    {
        // The resolution is set to something else first, so the check shows the splash itself set
        // 800x480 during its first two frames.
        Screen.SetResolution(1024, 768, false);
        Game.Load("splash");
        Game.Frames(1);
        Assert.Equal((800, 480), (Screen.width, Screen.height));

        // A custom cursor is set before the menu loads, so the null check proves the menu resets
        // it.
        Cursor.SetCursor(new Texture2D(8, 8), Vector2.zero, CursorMode.Auto);
        Game.Load("intro");
        Game.Frames(2);
        Assert.Null(Cursor.texture);
        var mosquitos = Game.Tagged("Inimigo");
        var start = mosquitos.Select(m => (Vector2)m.transform.position).ToArray();
        Game.Seconds(3);
        // The loop reads indices 0 to 2, so the intro scene must hold at least three objects
        // tagged Inimigo.
        for (int i = 0; i < 3; i++)
        {
            Assert.NotEqual(start[i], (Vector2)mosquitos[i].transform.position);
            Vector2 goal = mosquitos[i].GetComponent<NavMeshAgent2D>().destination;
            // Each wander goal is expected to be a whole-number point with x in -7..7 and y in
            // -4..3; the point is printed if the check fails.
            Assert.True(goal.x == (int)goal.x && goal.y == (int)goal.y && goal.x >= -7 && goal.x <= 7 && goal.y >= -4 && goal.y <= 3, goal.ToString());
        }

        var gui = Game.Get<GUIScript>("GUI");
        gui.LinkSite();
        Assert.Equal("http://gamestudio.example/", Application.url);
        gui.CarregaCena("demo");
        // LoadScene only records the pending name, so one frame must run before the active scene
        // reads demo.
        Game.Frames(1);
        Assert.Equal("demo", Scene);
        Assert.Equal("click", gui.GetComponent<AudioSource>().played.Single().name);
    }

    [Fact]
    public void PlayerWalksWithinItsBoundsAndAimsAtTheMouse()
    {
        Game.Load("demo");
        Game.Frames(1);
        Assert.Equal("mira", Cursor.texture.name);
        Assert.Equal(new Vector2(16, 16), Cursor.hotspot);

        var player = GameObject.Find("Player");
        var holder = GameObject.Find("ArmaPlaceHolder").transform;
        Game.Mouse(3, 1);
        Input.Set("Horizontal", -1);
        Game.Seconds(0.5f);
        Assert.Equal(-2, player.transform.position.x, 0.1f);
        Assert.True(player.GetComponent<Animator>().GetBool("Andando"));
        // A y rotation of 180 means the sprite is flipped to face the way it walks, which is left
        // here.
        Assert.Equal(180, player.transform.eulerAngles.y, 0.1f);
        Vector2 toMouse = new Vector2(3, 1) - (Vector2)holder.position;
        // A near-zero cross product between the holder's up axis and the unit vector to the mouse
        // means the weapon lies along the line to the mouse. This holds for either direction along
        // that line.
        Assert.True(Vector3.Cross(holder.up, toMouse * (1 / toMouse.magnitude)).magnitude < 0.1f);

        Game.Seconds(2);
        // After 2.5 seconds of holding left, the player is expected to be stopped at the left
        // bound of -7.5.
        Assert.Equal(-7.5f, player.transform.position.x, 0.1f);
        Input.Set("Horizontal", 0);
        Game.Frames(1);
        Assert.False(player.GetComponent<Animator>().GetBool("Andando"));
    }

    [Fact]
    public void FireThrowsAChineloTowardTheMouse()
    {
        Game.Load("demo");
        Game.Mouse(4, 1);
        Game.Frames(3);
        Input.Set("Fire1", 1);
        Game.Frames(1);
        Input.Set("Fire1", 0);
        // A single frame with Fire1 held must spawn exactly one BalaDois; Single throws on zero or
        // on two.
        var chinelo = Game.Tagged("BalaDois").Single();
        var arma = Game.Get<SpriteRenderer>("arma");
        Assert.Equal("lancaChinelo", Game.Played("Player"));
        Assert.False(arma.enabled);
        Game.Frames(1);
        Vector2 way = new Vector2(4, 1) - (Vector2)chinelo.transform.position;
        Vector2 flight = chinelo.GetComponent<Rigidbody2D>().velocity;
        // The chinelo's velocity is compared with the way to the mouse as unit vectors, so only
        // the direction is checked, not the speed.
        Assert.True(Vector3.Cross(flight * (1 / flight.magnitude), way * (1 / way.magnitude)).magnitude < 0.1f);

        // The weapon sprite is hidden while the throw recovers and is expected back within 0.4
        // seconds. The chinelo itself is expected gone within 1.5 seconds of flight.
        Game.Seconds(0.4f);
        Assert.True(arma.enabled);
        Game.Seconds(1.1f);
        Assert.Empty(Game.Tagged("BalaDois"));
    }

    [Fact]
    public void ChineloKillsTheMosquitosItTouchesAndNamesEachHit()
    {
        Game.Load("demo");
        Game.Frames(2);
        // Both mosquitos are parked on the line y = -2 and the mouse is set at (8, -2), so one
        // chinelo flies through the first at x = 3 and then the second at x = 5.
        var first = Game.Park(Game.Tagged("Inimigo")[0], new Vector2(3, -2));
        Game.Park(Game.Tagged("Inimigo")[1], new Vector2(5, -2));
        Game.Mouse(8, -2);
        Game.Frames(2);
        Input.Set("Fire1", 1);
        Game.Frames(1);
        Input.Set("Fire1", 0);
        var qualificador = Game.Get<Text>("PlayerQualificador");
        // The first hit can land on any of up to 50 frames, so the test waits until the qualifier
        // text turns on instead of stepping a fixed time.
        for (int i = 0; i < 50 && !qualificador.enabled; i++) Game.Frames(1);

        // The first hit of the chain is expected to read boa!, x 1 and a score of 200; the second
        // one, further down, reads massa!, x 2 and 400.
        Assert.Equal(("boa!", "x 1", "200"), (qualificador.text, Game.Get<Text>("PlayerLabel").text, Game.Get<Text>("ScoreLabel").text));
        Assert.Equal(1.1f, qualificador.GetComponent<RectTransform>().localScale.x);
        Assert.True(first.GetComponent<InimigoScript>().contado);
        Assert.Equal(Color.red, first.GetComponent<SpriteRenderer>().color);
        Assert.NotNull(GameObject.Find("HitVFX"));
        Assert.Equal("hit", Game.Played("Manager"));
        // The score label pops to a scale of 1.5 on a hit and is expected back at 1 about 1.6
        // seconds later.
        Assert.Equal(1.5f, Game.Get<RectTransform>("ScoreLabel").localScale.x);
        Game.Seconds(0.1f);
        // The struck mosquito's collider is expected off within 0.1 seconds, so the chinelo cannot
        // count it again.
        Assert.False(first.GetComponent<CircleCollider2D>().enabled);
        Game.Seconds(0.1f);
        Assert.Equal(("massa!", "x 2", "400"), (qualificador.text, Game.Get<Text>("PlayerLabel").text, Game.Get<Text>("ScoreLabel").text));
        Assert.Equal(1.2f, qualificador.GetComponent<RectTransform>().localScale.x);
        Game.Seconds(0.4f);
        Assert.Empty(Game.Tagged("Inimigo"));
        Assert.Null(GameObject.Find("HitVFX"));
        Game.Seconds(1);
        Assert.Equal(1f, Game.Get<RectTransform>("ScoreLabel").localScale.x);
    }

    [Fact]
    public void ClearedWavesBringTheBonusTheNextWaveAndAChildOnLevelThree()
    {
        Game.Load("demo");
        Game.Frames(2);
        // The demo's first wave is expected to hold two mosquitos.
        Assert.Equal(2, Game.Tagged("Inimigo").Length);
        Game.KillWave();
        Game.Seconds(0.5f);
        // The bonus for clearing a wave with the family healthy shows in the qualifier, and the
        // count of healthy members shows in the player label.
        Assert.Equal("+ 3000", Game.Get<Text>("PlayerQualificador").text);
        Assert.Equal("3 membros sadios", Game.Get<Text>("PlayerLabel").text);
        Assert.Equal("3200", Game.Get<Text>("ScoreLabel").text);
        // The next wave is bracketed: none after 2.4 seconds, and two mosquitos by 2.6 seconds.
        Game.Seconds(1.9f);
        Assert.Empty(Game.Tagged("Inimigo"));
        Game.Seconds(0.2f);
        Assert.Equal(2, Game.Tagged("Inimigo").Length);

        Game.Frames(1);
        Game.KillWave();
        Game.Seconds(2.6f);
        // The third wave is expected to hold four mosquitos.
        Assert.Equal(4, Game.Tagged("Inimigo").Length);

        Game.Frames(1);
        Game.KillWave();
        Game.Seconds(2.1f);
        // Clearing the third wave adds one child, which takes the family tagged Aliado to four
        // members.
        Assert.Equal("+ 1 filho", Game.Get<Text>("PlayerLabel").text);
        Assert.Equal(4, Game.Tagged("Aliado").Length);
        Assert.Equal("11800", Game.Get<Text>("ScoreLabel").text);
        Game.Seconds(1.2f);
        Assert.Empty(Game.Tagged("Inimigo"));
        Game.Seconds(0.3f);
        // The fourth wave, six mosquitos, arrives between 3.3 and 3.6 seconds after the third is
        // cleared.
        Assert.Equal(6, Game.Tagged("Inimigo").Length);
    }

    [Fact]
    public void MosquitosHuntTheFamilyThePlayerOrASpot()
    {
        Game.Load("demo");
        Game.Frames(2);
        var prefab = Game.Get<InimigoSpawnScript>("Manager").mosquitoPrefab;
        var family = Game.Tagged("Aliado").Select(g => (Vector2)g.transform.position).ToList();
        Vector2 player = GameObject.Find("Player").transform.position;
        // 200 mosquitos are spawned at (7, 3) so their random choice of target can be counted. The
        // ranges checked below allow for sampling spread, though the seed is fixed by Game.Load.
        var goals = Enumerable.Range(0, 200).Select(i => Object.Instantiate(prefab, new Vector3(7, 3, 0), Quaternion.identity)).ToList();
        Game.Frames(1);
        var destinations = goals.Select(m => m.GetComponent<NavMeshAgent2D>().destination).ToList();
        // Between 60 and 80 percent of the destinations are expected to equal a family member's
        // position exactly, and 12.5 to 27.5 percent the player's. The rest are spots.
        Assert.InRange(destinations.Count(family.Contains), 120, 160);
        Assert.InRange(destinations.Count(d => d.Equals(player)), 25, 55);
        // Every mosquito starts at x = 7, so one whose goal lies right of that must face right
        // with y rotation 180, and any other must face 0.
        Assert.All(goals, m => Assert.Equal(m.GetComponent<NavMeshAgent2D>().destination.x > 7 ? 180 : 0, m.transform.eulerAngles.y, 0.1f));

        var mosquito = goals[0].GetComponent<NavMeshAgent2D>();
        // At speed 0 the agent never moves, so the test can place it by hand next to or away from
        // its destination.
        mosquito.speed = 0;
        mosquito.SetDestination(new Vector2(50, 50));
        Game.Frames(1);
        Assert.Equal(new Vector2(50, 50), mosquito.destination);
        mosquito.transform.position = new Vector2(50.5f, 60);
        Game.Frames(1);
        Assert.Equal(new Vector2(50, 50), mosquito.destination);
        // At about 0.71 units from its goal, the mosquito is expected to pick a new destination;
        // at about 10 units away, it keeps the old one.
        mosquito.transform.position = new Vector2(50.5f, 50.5f);
        Game.Frames(1);
        Assert.NotEqual(new Vector2(50, 50), mosquito.destination);
    }

    [Fact]
    public void FamilyKeepsToItsPlaceAndFallsSickWhenTouched()
    {
        Game.Load("demo");
        Game.Frames(2);
        GameObject.Find("FamiliaPlaceHolder").transform.position = new Vector2(-2, -3);
        Game.Seconds(2);
        foreach (var member in Game.Tagged("Aliado"))
        {
            // Once the family's placeholder is moved to (-2, -3), each member is expected within
            // about one unit of it on x after two seconds.
            Assert.InRange(member.transform.position.x, -3.1f, -0.9f);
            Assert.Equal(180, member.transform.eulerAngles.y, 0.1f);
        }

        var filha = GameObject.Find("Filha");
        // Parking a mosquito on the daughter's position triggers her touch on the next frame.
        Game.Park(Game.Tagged("Inimigo")[0], filha.transform.position);
        Game.Frames(1);
        Assert.True(filha.GetComponent<AliadoScript>().doente);
        Assert.Equal(Color.red, filha.GetComponent<SpriteRenderer>().color);
        Assert.Equal("ouch", Game.Played("Filha"));
        Game.Seconds(1.3f);
        Assert.Equal(Color.green, filha.GetComponent<SpriteRenderer>().color);
        var nav = filha.GetComponent<NavMeshAgent2D>();
        Vector2 goal = nav.destination;
        // A sick member that has recovered wanders to whole-number x goals with x in -7..-1 and y
        // in -4..-2. Within 8 seconds it is expected to have moved on to another goal.
        Assert.True(goal.x >= -7 && goal.x <= -1 && goal.y >= -4 && goal.y <= -2 && goal.x == (int)goal.x, goal.ToString());
        Game.Seconds(8);
        Assert.NotEqual(goal, nav.destination);
    }

    [Fact]
    public void MosquitoOnThePlayerEndsTheGame()
    {
        Game.Load("demo");
        Game.Frames(2);
        var player = GameObject.Find("Player");
        // A mosquito on the player ends the game on the next frame. The player turns green and its
        // script is disabled, the retry panel shows the final score, the game-time score label
        // hides and the cursor is reset.
        Game.Park(Game.Tagged("Inimigo")[0], player.transform.position);
        Game.Frames(1);
        Assert.Equal(Color.green, player.GetComponent<SpriteRenderer>().color);
        Assert.False(player.GetComponent<PlayerScript>().enabled);
        Assert.NotNull(GameObject.Find("PainelRetry"));
        Assert.Equal("Sua pontuacao: 0", Game.Get<Text>("ScoreLabelPainel").text);
        Assert.True(Game.Get<Text>("ScoreLabelPainel").enabled);
        Assert.False(Game.Get<Text>("ScoreLabel").enabled);
        Assert.Equal("perde", Game.Played("Manager"));
        Assert.Null(Cursor.texture);
    }

    [Fact]
    public void RepellentShieldsThePlayerAndTheFamily()
    {
        // Over 100 seeds, the repellent is expected on the demo's second frame for 20 to 40 of
        // them. lucky keeps the last seed that produced one, and later loads reuse it.
        int found = 0, lucky = 0;
        for (int seed = 0; seed < 100; seed++)
        {
            Game.Load("demo", seed);
            Game.Frames(2);
            if (Game.Tagged("Repelente").Length == 1) (found, lucky) = (found + 1, seed);
        }
        Assert.InRange(found, 20, 40);

        Game.Load("demo", lucky);
        Game.Frames(2);
        var item = Game.Tagged("Repelente").Single();
        var sprite = item.GetComponent<SpriteRenderer>();
        Game.Seconds(2.9f);
        Assert.True(sprite.enabled);
        bool blinked = false;
        // The for clause steps one frame after each iteration, so blinked becomes true if the
        // sprite is off in any of the 20 frames that follow 2.9 seconds.
        for (int i = 0; i < 20; i++, Game.Frames(1)) blinked |= !sprite.enabled;
        Assert.True(blinked);
        Game.Seconds(2.9f);
        Assert.Empty(Game.Tagged("Repelente"));

        Game.Load("demo", lucky);
        Game.Frames(2);
        var player = GameObject.Find("Player").GetComponent<PlayerScript>();
        // Moving the item onto the player makes the player pick it up on the next frame.
        Game.Tagged("Repelente").Single().transform.position = player.transform.position;
        Game.Frames(1);
        Assert.Empty(Game.Tagged("Repelente"));
        Assert.True(player.protegido && player.escudo.activeSelf);
        Assert.Equal(("repelente", "protege a familia"), (Game.Get<Text>("PlayerQualificador").text, Game.Get<Text>("PlayerLabel").text));
        Assert.All(Game.Tagged("Aliado"), g => Assert.True(g.GetComponent<AliadoScript>().escudo.activeSelf));
        Assert.Equal("pegaEscudo", Game.Played("Player"));
        // The shield is expected to last past 4.1 seconds and be gone by 6.1 seconds, together
        // with every family member's shield and with a second sound played.
        Game.Seconds(4.1f);
        Assert.True(player.protegido);
        Game.Seconds(2);
        Assert.False(player.protegido || player.escudo.activeSelf);
        Assert.All(Game.Tagged("Aliado"), g => Assert.False(g.GetComponent<AliadoScript>().escudo.activeSelf));
        Assert.Equal("pegaEscudo acabaEscudo", Game.Played("Player"));
    }

    [Fact]
    public void CameraHolderFollowsThePlayerAndTheCameraShakesOnAKill()
    {
        Game.Load("demo");
        Game.Frames(2);
        var holder = GameObject.Find("CameraHolder").transform;
        Input.Set("Horizontal", 1);
        Game.Seconds(0.2f);
        // The holder is expected to lag behind the player: it has moved only part of the way after
        // 0.2 seconds and settled at x = 2 later.
        Assert.InRange(holder.position.x, 0.05f, 0.7f);
        Game.Seconds(2);
        Assert.Equal(2, holder.position.x, 0.05f);

        var camera = Camera.main.transform;
        Vector3 rest = camera.position;
        // Killing a mosquito must shake the camera on the next frame and return it exactly to its
        // rest position within 0.2 seconds.
        Game.Tagged("Inimigo")[0].GetComponent<InimigoScript>().Morre();
        Game.Frames(1);
        Assert.NotEqual(rest, camera.position);
        Game.Seconds(0.2f);
        Assert.Equal(rest, camera.position);
    }
}
