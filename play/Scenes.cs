/*
 * Builds in code the objects of the menu (scene 0) and the round (scene 1), wiring their fields,
 * private ones too, through Set. Register hands both builders to Engine, which calls one after
 * removing every object of the previous scene. So the static fields point to the live scene's
 * objects, while those of the other scene keep removed ones. Hold, Space and Click turn host
 * commands into input or button presses, advancing frames through Engine.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The host's part of the two scenes Unity would load: builds their objects and fills their fields.
// Art is blank: sprites and audio clips are named placeholders.
public static class Scenes
{
    /// <summary>
    /// One spawn Transform is made per entry and handed to GameManager's Pos field, so adding a
    /// point adds a spawn.
    /// </summary>
    public static readonly Vector3[] spawnPoints = { new Vector3(0, 2, 0), new Vector3(0, -2, 0), new Vector3(-3, 0, 0), new Vector3(3, 0, 0) };

    public static MainMenu menu;
    public static SpriteRenderer title;
    public static Material transition;
    public static Player player;
    public static GameManager manager;
    public static End end;
    public static Transform[] obstacles;
    public static Text timer, friends, ending;
    public static GameObject alert, hud, message, button;

    public static void Register()
    {
        Engine.scenes[0] = BuildMenu;
        Engine.scenes[1] = BuildRound;
    }

    public static void Hold(string axis, float direction, float seconds)
    {
        Input.axes[axis] = direction;
        Engine.Run(seconds);
        // Reset so later commands run with the axis released; "right 1" gives 50 frames at 1, then
        // 0.
        Input.axes[axis] = 0;
    }

    public static void Space()
    {
        Input.keysDown.Add(KeyCode.Space);
        // Engine.Frame clears keysDown after Update and coroutines, so the press is seen during
        // exactly this one frame.
        Engine.Frame();
    }

    // Presses the button the screen shows: the menu's or the ending's.
    public static bool Click()
    {
        // Calls the handlers directly, so the click itself needs no frame; the scene check keeps
        // stale references from the other scene unused.
        if (Engine.scene == 0 && menu.myUI.activeSelf) menu.EndMenu();
        else if (Engine.scene == 1 && button.activeSelf) end.ReloadLevelACtivation();
        else return false;
        return true;
    }

    private static void BuildMenu()
    {
        GameObject root = new GameObject("menu");
        menu = root.AddComponent<MainMenu>();
        menu.myUI = Child(root, "menu UI", false);
        menu.sceneLoader = root.AddComponent<ScreenLoader>();
        menu.sceneLoader.myTransition = Transition();
        title = new GameObject("title").AddComponent<SpriteRenderer>();
        Set(title.gameObject.AddComponent<SimpleAnim>(), "myAnimation", Sprites("title", 4));
    }

    private static void BuildRound()
    {
        GameObject body = new GameObject("player") { tag = "Player" };
        // Engine.Triggers only sends trigger messages to objects with a Rigidbody2D, so this makes
        // the player the one told about overlaps.
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
        body.AddComponent<AudioSource>();
        player = body.AddComponent<Player>();
        alert = Child(body, "alert", false);
        Set(player, "interactionAlert", alert);
        Set(player, "walkAudio", Clip("walk"));
        Set(player, "interactAudio", Clip("interact"));
        Set(player, "foundAudio", Clip("found"));
        Set(player, "obstclAudio", Clip("obstacle"));
        // Animator, RayEvent and InteractClip share this object because InteractClip finds the
        // other two with GetComponent.
        GameObject look = Child(body, "look", true);
        look.AddComponent<Animator>();
        look.AddComponent<RayEvent>();
        look.AddComponent<InteractClip>();

        GameObject camera = new GameObject("camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollow>().target = body.transform;

        GameObject game = new GameObject("game");
        manager = game.AddComponent<GameManager>();
        Transform[] spawns = new Transform[spawnPoints.Length];
        for (int i = 0; i < spawns.Length; i++)
        {
            spawns[i] = new GameObject("spawn " + i).transform;
            spawns[i].position = spawnPoints[i];
        }
        Set(manager, "Pos", spawns);

        obstacles = new Transform[3];
        for (int i = 0; i < obstacles.Length; i++)
        {
            // Layer 3 matters to Physics2D.Raycast, which counts a collider only when the mask has
            // bit 1 << 3, value 8; friends use the same layer.
            GameObject obstacle = new GameObject("obstacle " + i) { tag = "obstacle", layer = 3 };
            obstacle.AddComponent<Collider2D>();
            Child(obstacle, "sprite", true).AddComponent<SpriteRenderer>();
            // The curve rises from 0 at time 0 to 1 at 0.5 and back to 0 at 1; Evaluate(0.25)
            // gives 0.5.
            Set(obstacle.AddComponent<Obstacles>(), "animationCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0)));
            obstacles[i] = obstacle.transform;
        }
        Set(manager, "obstacles", obstacles);

        hud = new GameObject("hud");
        // npcs and npcGrabbed are parallel: friend i gets InteractAnimations index i and the
        // hidden HUD child "icon i".
        manager.npcs = new Transform[2];
        manager.npcGrabbed = new GameObject[2];
        for (int i = 0; i < manager.npcs.Length; i++)
        {
            GameObject friend = new GameObject("friend " + i) { tag = "npc", layer = 3 };
            friend.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
            GameObject sprite = Child(friend, "sprite", true);
            sprite.AddComponent<SpriteRenderer>();
            InteractAnimations anim = sprite.AddComponent<InteractAnimations>();
            Set(anim, "index", i);
            Set(anim, "crouchAnim", Sprites("crouch", 2));
            Set(anim, "foundAnim", Sprites("found", 2));
            Set(anim, "Dialog", Child(sprite, "dialog", false));
            manager.npcs[i] = friend.transform;
            manager.npcGrabbed[i] = Child(hud, "icon " + i, false);
        }

        UIHandler ui = game.AddComponent<UIHandler>();
        Set(ui, "timerText", timer = Child(hud, "timer", true).AddComponent<Text>());
        Set(ui, "friends", friends = Child(hud, "friends", true).AddComponent<Text>());
        Set(ui, "transition", Transition());
        Set(ui, "hud", hud);
        // The object's name is what Show prints for the message, since Object.ToString returns the
        // name.
        Set(ui, "message", message = new GameObject("Time's up!"));
        Set(ui, "message2", (ending = new GameObject("ending").AddComponent<Text>()).gameObject);
        Set(ui, "button", button = new GameObject("play again"));
        message.SetActive(false);
        ending.gameObject.SetActive(false);
        button.SetActive(false);

        end = game.AddComponent<End>();
        end.allFounded = "All found!";
        end.noneFounded = "None found.";
        end.someFounded = "Some found.";
        end.myUI = ui;
        end.endPos = new GameObject("end position").transform;
        end.endPos.position = new Vector3(20, 0, 0);
        end.myAudio = game.AddComponent<AudioSource>();
        end.transAudio = Clip("transition");
        end.endmusic = Clip("end music");
    }

    /// <summary>
    /// Each call makes a new mask and overwrites the static transition material, so Show reads the
    /// one built last: the menu's ScreenLoader in scene 0, the UIHandler's in scene 1.
    /// </summary>
    private static ScreenTransition Transition()
    {
        GameObject mask = new GameObject("transition");
        ScreenTransition screen = mask.AddComponent<ScreenTransition>();
        screen.isStarting = true;
        screen.maskTransition = mask.AddComponent<Image>();
        screen.maskTransition.material = transition = new Material();
        return screen;
    }

    private static GameObject Child(GameObject parent, string name, bool active)
    {
        GameObject child = new GameObject(name);
        // The position is copied before parenting because positions are world values and the
        // parent setter does not move the child.
        child.transform.position = parent.transform.position;
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    private static AudioClip Clip(string name) => new AudioClip { name = name };

    private static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + " " + i }).ToArray();

    // Fills a serialized field, private or not, as Unity's scene loader does.
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}

// The Interact animation's events: the clip for the way the player faces casts the ray that way.
public class InteractClip : MonoBehaviour
{
    /// <summary>
    /// Treats a set Interact trigger as a one-frame request: it clears it, then casts one ray,
    /// preferring the horizontal facing; LastHorizontal 0 and LastVertical 1 cast up, and both 0
    /// cast down.
    /// </summary>
    private void Update()
    {
        Animator anim = GetComponent<Animator>();
        if (!anim.GetBool("Interact")) return;
        anim.ResetTrigger("Interact");
        RayEvent ray = GetComponent<RayEvent>();
        float x = anim.GetFloat("LastHorizontal"), y = anim.GetFloat("LastVertical");
        if (x > 0) ray.RunRayRight();
        else if (x < 0) ray.RunRayLeft();
        else if (y > 0) ray.RunRayUp();
        else ray.RunRayDown();
    }
}
