// The host's part: the game's three scenes, built from its classes with the names, tags and fields that the
// scripts look up. Art and sounds are blank placeholders with names.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes in code and hands each builder to SceneManager under its scene name,
/// giving the game's scripts the object names, tags and field values they look up. Every object is
/// placed through NewObject, which sets the parent before the position, and then gets its
/// components from the small builders for bodies, enemies, family members and UI labels. Objects
/// that scripts create at run time are built like any other and then passed through Prefab. That
/// leaves them out of the scene as templates for Instantiate, so they neither step nor turn up in
/// lookups until they are copied.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("splash", Splash);
        SceneManager.Register("intro", Intro);
        SceneManager.Register("demo", Demo);
    }

    /// <summary>
    /// The name is all a clip carries, and AudioSource prints it when the clip is played.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static GameObject NewObject(string name, float x, float y, string tag = "Untagged", Transform parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        // The parent is set before the position, so the setter stores the world point as an offset
        // from the parent. For the player's weapon, the holder at (-0.9, -2) under the player at
        // (0, -2) gets the offset (-0.9, 0), and arma under the holder gets (0, 0).
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Body(string name, string tag, float x, float y, float radius, bool trigger = false)
    {
        var g = NewObject(name, x, y, tag);
        g.AddComponent<SpriteRenderer>();
        var collider = g.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        // When either collider of a touching pair is a trigger, both objects receive
        // OnTriggerEnter2D instead of OnCollisionEnter2D.
        collider.isTrigger = trigger;
        return g;
    }

    static GameObject Escudo(Transform parent)
    {
        // Starting at the parent's position gives the shield a zero offset, so it stays on its
        // owner as the owner moves.
        var escudo = NewObject("escudo", parent.position.x, parent.position.y, parent: parent);
        escudo.AddComponent<SpriteRenderer>();
        return escudo;
    }

    static GameObject Mosquito(float x, float y, GameObject hitVFX)
    {
        var g = Body("Mosquito", "Inimigo", x, y, 0.3f);
        g.AddComponent<NavMeshAgent2D>().speed = 1.5f;
        var mosquito = g.AddComponent<InimigoScript>();
        mosquito.qtdX = 15;
        mosquito.inicioX = -7;
        mosquito.qtdY = 8;
        mosquito.inicioY = -4;
        mosquito.vida = 1;
        mosquito.hitVFX = hitVFX;
        return g;
    }

    static GameObject Member(string name, float x, float y, GameObject escudo)
    {
        var g = Body(name, "Aliado", x, y, 0.4f);
        g.AddComponent<NavMeshAgent2D>().speed = 2;
        g.AddComponent<AudioSource>();
        var member = g.AddComponent<AliadoScript>();
        member.qtdX = 7;
        member.inicioX = -7;
        member.qtdY = 3;
        member.inicioY = -4;
        // Esposa, Filha and Avo pass null, and each gets its own child shield; the Filho template
        // is given a separate escudo template instead.
        member.escudo = escudo ?? Escudo(g.transform);
        member.ouchClips = new[] { Clip("ouch") };
        member.pegaEscudo = Clip("pegaEscudo");
        member.acabaEscudo = Clip("acabaEscudo");
        return g;
    }

    static T Label<T>(string name) where T : Behaviour, new()
    {
        var g = NewObject(name, 0, 0);
        g.AddComponent<RectTransform>();
        return g.AddComponent<T>();
    }

    static void Splash()
    {
        var g = NewObject("Splash", 0, 0);
        g.AddComponent<AudioSource>();
        g.AddComponent<AjustaResolucaoScript>();
        var splash = g.AddComponent<SplashScript>();
        splash.Background = Label<Image>("Background");
        splash.Logo = Label<Image>("Logo");
        splash.Logos = new[] { new Sprite { name = "logo estudio" }, new Sprite { name = "logo game jam" } };
        splash.IntroState = SplashScript.eIntroState.FadeIn;
        splash.temaClip = Clip("tema");
    }

    static void Intro()
    {
        var gui = NewObject("GUI", 0, 0);
        gui.AddComponent<AudioSource>();
        gui.AddComponent<GUIScript>().clickClip = Clip("click");
        // Three mosquitos with no hitVFX; in this scene, the GUIScript on the GUI object is what
        // Program's click and link commands call.
        foreach (var x in new[] { -4f, 0f, 4f }) Mosquito(x, 1, null);
    }

    static void Demo()
    {
        var holder = NewObject("CameraHolder", 0, 0);
        var holderScript = holder.AddComponent<CameraHolderScript>();
        holderScript.maxX = 2;
        holderScript.minX = -2;
        holderScript.maxY = 1;
        holderScript.minY = -1;
        // The MainCamera tag is what lets Camera.main, and with it Program's mouse command, find
        // this camera.
        var camera = NewObject("Main Camera", 0, 0, "MainCamera", holder.transform);
        // The position is set after parenting, so the camera sits 10 units behind the holder. At
        // orthographicSize 5 on the 800 x 480 screen, one world unit is 480 / 10 = 48 pixels, so
        // world (1, 0) maps to screen (448, 240).
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();

        Label<Canvas>("Canvas").GetComponent<RectTransform>().sizeDelta = new Vector2(800, 480);
        Label<Text>("PlayerQualificador");
        Label<Text>("PlayerLabel");
        Label<Text>("ScoreLabel").text = "0";
        // Disabled text is left out of Show's line until a script enables it.
        Label<Text>("ScoreLabelPainel").enabled = false;
        var painel = Label<Image>("PainelRetry");
        painel.gameObject.AddComponent<AudioSource>();
        // Of the objects built here, only this panel carries a GUIScript, so Program's click and
        // link work in the demo only while the panel is active.
        painel.gameObject.AddComponent<GUIScript>().clickClip = Clip("click");

        // Components can still be added after Prefab, because the object only leaves the engine's
        // list.
        var hitVFX = NewObject("HitVFX", 0, 0).Prefab();
        hitVFX.AddComponent<SpriteRenderer>();
        var chinelo = Body("Chinelo", "BalaDois", 0, 0, 0.25f).Prefab();
        chinelo.AddComponent<Rigidbody2D>();
        chinelo.AddComponent<ChineloScript>();
        var repelente = Body("Repelente", "Repelente", 0, 0, 0.4f, true).Prefab();
        repelente.AddComponent<ItemScript>();
        var filho = Member("Filho", 0, 0, NewObject("escudo", 0, 0).Prefab()).Prefab();

        var manager = NewObject("Manager", 0, 0);
        manager.AddComponent<AudioSource>();
        var game = manager.AddComponent<GameManager>();
        game.amplitudeShake = 0.1f;
        game.duracaoShake = 0.2f;
        game.painelRetry = painel;
        game.hitClip = Clip("hit");
        game.perdeClip = Clip("perde");
        var spawn = manager.AddComponent<InimigoSpawnScript>();
        spawn.mosquitoPrefab = Mosquito(0, 0, hitVFX).Prefab();
        spawn.posX.AddRange(new[] { -7f, 7f });
        spawn.qtdY = 3;
        spawn.inicioY = 2;
        var items = manager.AddComponent<ItemSpawn>();
        items.itemPrefab = repelente;
        items.posX.AddRange(new[] { -3f, 0f, 3f });
        items.qtdY = 3;
        items.inicioY = -3;

        // The player's collider is a trigger, so every contact involving the player arrives as
        // OnTriggerEnter2D.
        var player = Body("Player", "Player", 0, -2, 0.5f, true);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        var armaHolder = NewObject("ArmaPlaceHolder", -0.9f, -2, parent: player.transform);
        var arma = NewObject("arma", -0.9f, -2, parent: armaHolder.transform);
        arma.AddComponent<SpriteRenderer>();
        var ps = player.AddComponent<PlayerScript>();
        ps.velocidade = 4;
        ps.velocidadeTiroDois = 500;
        ps.maxX = 7.5f;
        ps.minX = -7.5f;
        ps.maxY = 4;
        ps.minY = -4.5f;
        ps.delayTiroChinelo = 0.4f;
        ps.tiroDoisPrefab = chinelo;
        ps.arma = arma;
        ps.armaPHolder = armaHolder;
        ps.escudo = Escudo(player.transform);
        ps.cursorTexture = new Texture2D(32, 32) { name = "mira" };
        ps.lancaChineloClip = Clip("lancaChinelo");
        ps.pegaEscudo = Clip("pegaEscudo");
        ps.acabaEscudo = Clip("acabaEscudo");

        // Placed at the same point as Esposa, (-5, -3).
        NewObject("FamiliaPlaceHolder", -5, -3);
        var esposa = Member("Esposa", -5, -3, null);
        var es = esposa.AddComponent<EsposaScript>();
        es.filhosPrefab = new[] { filho };
        Member("Filha", -5.8f, -3.3f, null);
        Member("Avo", -4.2f, -3.3f, null);
    }
}
