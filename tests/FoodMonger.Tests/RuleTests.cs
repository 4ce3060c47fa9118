/*
 * Checks the edge branches that the game's features depend on. Each test sets up one special case
 * in the demo or splash scene and asserts its outcome: an empty logo list, a mosquito hit more
 * than once, a sick family, and shielded targets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The branches that the game's parts rest on.
public class RuleTests
{
    [Fact]
    public void SplashWithNoLogosLoadsTheMenuAtOnce()
    {
        Game.Load("splash");
        // The logo list is emptied after the splash's first frame, so the next single frame is
        // expected to leave for the menu.
        Game.Get<SplashScript>("Splash").Logos = new Sprite[0];
        Game.Frames(1);
        Assert.Equal("intro", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MosquitoCountsOnceHoweverOftenItIsHit()
    {
        Game.Load("demo");
        Game.Frames(2);
        // With the throw delay at zero, each of the four frames with Fire1 held can throw a
        // chinelo.
        Game.Get<PlayerScript>("Player").delayTiroChinelo = 0;
        Game.Park(Game.Tagged("Inimigo")[0], new Vector2(3, -2));
        // The second mosquito is parked far from the line of fire, so only the first can be hit. A
        // score of 200 and one remaining mosquito show that it was counted once.
        Game.Park(Game.Tagged("Inimigo")[1], new Vector2(-7, 3));
        Game.Mouse(8, -2);
        Game.Frames(2);
        Input.Set("Fire1", 1);
        Game.Frames(4);
        Input.Set("Fire1", 0);
        Game.Seconds(0.5f);
        Assert.Equal("200", Game.Get<Text>("ScoreLabel").text);
        Assert.Single(Game.Tagged("Inimigo"));
    }

    [Fact]
    public void SickFamilyEarnsNoBonusAndASickWifeHasNoChild()
    {
        Game.Load("demo");
        Game.Frames(2);
        GameObject.Find("Esposa").GetComponent<AliadoScript>().Morre();
        GameObject.Find("Filha").GetComponent<AliadoScript>().Morre();
        for (int level = 1; level <= 3; level++)
        {
            Game.KillWave();
            // The first two waves are given 2.6 seconds so the next wave has spawned. After the
            // third, 0.5 seconds is enough to read its bonus texts.
            Game.Seconds(level < 3 ? 2.6f : 0.5f);
        }
        Assert.Equal("+ 1000", Game.Get<Text>("PlayerQualificador").text);
        Assert.Equal("1 membro sadio", Game.Get<Text>("PlayerLabel").text);
        Game.Seconds(3.1f);
        // With the wife sick, clearing the third wave adds no child: three members remain and the
        // label is unchanged.
        Assert.Equal(3, Game.Tagged("Aliado").Length);
        Assert.Equal("1 membro sadio", Game.Get<Text>("PlayerLabel").text);
        Assert.Equal(6, Game.Tagged("Inimigo").Length);
    }

    [Fact]
    public void MosquitosGoForThePlayerWhenNobodyIsHealthy()
    {
        Game.Load("demo");
        Game.Frames(2);
        var family = Game.Tagged("Aliado");
        foreach (var member in family) member.GetComponent<AliadoScript>().Morre();
        var prefab = Game.Get<InimigoSpawnScript>("Manager").mosquitoPrefab;
        var mosquitos = Enumerable.Range(0, 100).Select(i => Object.Instantiate(prefab, new Vector3(7, 3, 0), Quaternion.identity)).ToList();
        Game.Frames(1);
        var destinations = mosquitos.Select(m => m.GetComponent<NavMeshAgent2D>().destination).ToList();
        Vector2 player = GameObject.Find("Player").transform.position;
        // With the whole family sick, 80 to 97 of 100 mosquitos are expected to target the player
        // and none to target a family member.
        Assert.InRange(destinations.Count(d => d.Equals(player)), 80, 97);
        Assert.DoesNotContain(destinations, d => family.Any(g => d.Equals((Vector2)g.transform.position)));
    }

    [Fact]
    public void ShieldedPlayerAndFamilyTakeNoHarm()
    {
        Game.Load("demo");
        Game.Frames(2);
        var player = GameObject.Find("Player");
        // The repellent is spawned right on the player, and the two frames that follow let it be
        // picked up before the mosquitos are parked.
        Object.Instantiate(Game.Get<ItemSpawn>("Manager").itemPrefab, player.transform.position, Quaternion.identity);
        Game.Frames(2);
        Game.Park(Game.Tagged("Inimigo")[0], player.transform.position);
        Game.Park(Game.Tagged("Inimigo")[1], GameObject.Find("Esposa").transform.position);
        Game.Frames(1);
        Assert.True(player.GetComponent<PlayerScript>().enabled);
        Assert.Null(GameObject.Find("PainelRetry"));
        Assert.False(GameObject.Find("Esposa").GetComponent<AliadoScript>().doente);
    }
}
