/*
 * Drives the game's scenes through a static engine instead of real play: each test starts a scene
 * with Load, advances time with Engine.Run or Engine.Frame, and feeds input through Scenes.Hold,
 * Space and Click. It then checks what the game exposes: UI text and visibility, the last clip
 * played, positions, animator floats and the transition shader's Radius. Approach and Find chain
 * these steps into walking to a friend's obstacle, knocking it over, finding the friend and
 * walking back. The tests show the round's timeline: the round is scene 1, lasts 30 seconds, and
 * has two friends each hidden 0.05 above an obstacle.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a scene that play/ builds and plays it through the engine's loop and Input.
public class GameTests
{
    /// <summary>
    /// Registration must come before Start, which takes a scene index; the tests use 0 for the menu
    /// and 1 for the round.
    /// </summary>
    private static void Load(int scene)
    {
        Scenes.Register();
        Engine.Start(scene);
    }

    // Walks from the round's start into the spawn point's side, facing it; with -1, back again.
    private static void Approach(Vector3 spot, int way = 1)
    {
        // A spot more than one unit off on y is reached vertically, otherwise horizontally; for
        // example (0, -3) holds Vertical at -1 for 0.3 s. Math.Sign of 0 gives 0, so a spot at the
        // origin holds the axis at zero, and way = -1 reverses the direction.
        if (Math.Abs(spot.y) > 1) Scenes.Hold("Vertical", way * Math.Sign(spot.y), 0.3f);
        else Scenes.Hold("Horizontal", way * Math.Sign(spot.x), 0.5f);
        // The extra frame lets the last move land, since the axis test shows the position catching
        // up one frame after a hold ends.
        Engine.Frame();
    }

    // Knocks over the friend's obstacle, finds the friend and walks back.
    private static void Find(Transform friend)
    {
        Approach(friend.position);
        // The first Space topples the obstacle and the one-second run outlasts its fall, which is
        // over by 0.75 s; the second Space then finds the friend.
        Scenes.Space();
        Engine.Run(1);
        Scenes.Space();
        Engine.Run(0.5f);
        Approach(friend.position, -1);
    }

    /// <summary>
    /// Cast to Vector2, so the checks ignore z.
    /// </summary>
    private static Vector2 PlayerPosition => Scenes.player.transform.position;
    /// <summary>
    /// Null until the player's AudioSource has played a clip.
    /// </summary>
    private static string Sound => Scenes.player.GetComponent<AudioSource>().lastPlayed?.name;

    [Fact]
    public void MenuShowsItsUiThenItsButtonLoadsTheRound()
    {
        Load(0);
        // A click at 1.2 s is still refused, but one at 1.3 s loads the round; the scene index
        // changes between 1.9 and 2.0 s after the click.
        Engine.Run(1.2f);
        Assert.False(Scenes.Click());
        Engine.Run(0.1f);
        Assert.True(Scenes.Click());
        Assert.False(Scenes.menu.myUI.activeSelf);
        Engine.Run(1.9f);
        Assert.Equal(0, Engine.scene);
        Engine.Run(0.1f);
        Assert.Equal(1, Engine.scene);
    }

    [Fact]
    public void TitleStepsThroughItsFramesAndLoops()
    {
        Load(0);
        string[] seen = new string[27];
        // Records the sprite name on each of 27 frames; frame 6 is still "title 0", 7 to 12 show
        // "title 1", 13 "title 2", 25 "title 3", and 26 wraps back to "title 0".
        for (int i = 0; i < seen.Length; i++, Engine.Frame()) seen[i] = Scenes.title.sprite.name;
        Assert.Equal(new[] { "title 0", "title 1", "title 1", "title 2", "title 3", "title 0" }, new[] { 6, 7, 12, 13, 25, 26 }.Select(i => seen[i]));
    }

    [Fact]
    public void TransitionOpensAfterHalfASecondAndClosesWhenTheMenuEnds()
    {
        Load(0);
        // Radius is 0 at 0.48 s, about 0.5 at 1 s and about 1 at 2 s; half a second after the
        // click it has shrunk back to about 0.5.
        Engine.Run(0.48f);
        Assert.Equal(0, Scenes.transition.GetFloat("Radius"));
        Engine.Run(0.52f);
        Assert.InRange(Scenes.transition.GetFloat("Radius"), 0.45f, 0.55f);
        Engine.Run(1);
        Assert.InRange(Scenes.transition.GetFloat("Radius"), 1, 1.05f);
        Scenes.Click();
        Engine.Run(0.5f);
        Assert.InRange(Scenes.transition.GetFloat("Radius"), 0.5f, 0.6f);
    }

    [Fact]
    public void RoundPutsObstaclesOnSpawnPointsAndFriendsBehindThem()
    {
        Load(1);
        Vector3[] obstacles = Scenes.obstacles.Select(o => o.position).ToArray();
        Assert.Equal(obstacles.Length, obstacles.Distinct().Count());
        Assert.All(obstacles, o => Assert.Contains(o, Scenes.spawnPoints));
        // Friends are lowered by 0.05 before the comparison, so each must sit exactly that far
        // above an obstacle on the xy plane.
        Vector3[] friends = Scenes.manager.npcs.Select(f => f.position - new Vector3(0, 0.05f, 0)).ToArray();
        Assert.Equal(friends.Length, friends.Distinct().Count());
        Assert.All(friends, f => Assert.Contains(obstacles, o => ((Vector2)(o - f)).magnitude < 0.001f));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(31)]
    public void KeysAreIgnoredBeforeTheRoundStartsAndAfterItEnds(float start)
    {
        Load(1);
        // At 0 s the round has not begun, and at 31 s its 30 seconds are over.
        Engine.Run(start);
        Vector2 before = PlayerPosition;
        Scenes.Space();
        Scenes.Hold("Horizontal", 1, 0.9f);
        Assert.Equal(before, PlayerPosition);
        Assert.Null(Sound);
    }

    [Fact]
    public void HudShowsWholeSecondsAndFriendsLeft()
    {
        Load(1);
        Engine.Run(1.5f);
        // 28.5 s remaining shows as "29", and 18.5 s as "19".
        Assert.Equal("29", Scenes.timer.text);
        Assert.Equal("left: 2", Scenes.friends.text);
        Engine.Run(10);
        Assert.Equal("19", Scenes.timer.text);
    }

    [Fact]
    public void AxesWalkThePlayerAndSetTheAnimator()
    {
        Load(1);
        Engine.Run(1);
        // Holding left for 0.2 s moves exactly one unit; the axis float drops back to 0 once
        // released, while LastHorizontal keeps the facing.
        Scenes.Hold("Horizontal", -1, 0.2f);
        Animator anim = Scenes.player.GetComponentInChildren<Animator>();
        Assert.Equal(-1, anim.GetFloat("Horizontal"));
        Engine.Frame();
        Assert.Equal(-1, PlayerPosition.x, 3);
        Engine.Frame();
        Assert.Equal(0, anim.GetFloat("Horizontal"));
        Assert.Equal(-1, anim.GetFloat("LastHorizontal"));
        Assert.Equal(0, anim.GetFloat("LastVertical"));
        Assert.Equal("walk", Sound);
    }

    [Fact]
    public void SpaceKnocksTheObstacleOverThenFindsTheFriendBehindIt()
    {
        Load(1);
        Engine.Run(1);
        Transform friend = Scenes.manager.npcs[1];
        // The friend's obstacle is the one within 0.1 of it on the xy plane.
        Transform obstacle = Scenes.obstacles.First(o => ((Vector2)(o.position - friend.position)).magnitude < 0.1f);
        Approach(friend.position);
        Scenes.Space();
        Engine.Run(0.45f);
        Assert.Equal("obstacle", Sound);
        // Mid-fall the obstacle's sprite rises above its root; by 0.75 s the obstacle is
        // destroyed, which Unity's bool conversion reports as false.
        Assert.True(obstacle.GetComponentInChildren<SpriteRenderer>().transform.position.y > obstacle.position.y);
        Engine.Run(0.3f);
        Assert.False(obstacle);
        Scenes.Space();
        Engine.Run(0.3f);
        Assert.Equal("found", Sound);
        // Only the icon at the found friend's index, 1, turns on.
        Assert.Equal(new[] { false, true }, Scenes.manager.npcGrabbed.Select(icon => icon.activeSelf));
        Assert.Equal("left: 1", Scenes.friends.text);
        Engine.Run(0.8f);
        Assert.False(friend);
    }

    [Fact]
    public void SpaceFacingNothingPlaysTheInteractSoundAndHoldsThePlayer()
    {
        Load(1);
        Engine.Run(1);
        Scenes.Space();
        // With nothing faced, the interact sound plays and a 0.3 s hold still leaves the player at
        // the origin.
        Scenes.Hold("Horizontal", 1, 0.3f);
        Assert.Equal("interact", Sound);
        Assert.Equal(Vector2.zero, PlayerPosition);
    }

    [Fact]
    public void ObstacleHitAgainWhileItFallsCountsOnce()
    {
        Load(1);
        Engine.Run(1);
        Transform obstacle = Scenes.obstacles[0];
        Approach(obstacle.position);
        Scenes.Space();
        Engine.Run(0.44f);
        // A second Space at 0.44 s, while the obstacle is falling, still leaves "obstacle" as the
        // last sound.
        Scenes.Space();
        Engine.Run(0.3f);
        Assert.Equal("obstacle", Sound);
        Assert.False(obstacle);
    }

    [Fact]
    public void AlertShowsWhileThePlayerOverlapsAnObstacle()
    {
        Load(1);
        Engine.Run(1);
        // Walking into the obstacle's side overlaps it, and walking back clears the alert.
        Approach(Scenes.obstacles[0].position);
        Assert.True(Scenes.alert.activeSelf);
        Approach(Scenes.obstacles[0].position, -1);
        Assert.False(Scenes.alert.activeSelf);
    }

    [Fact]
    public void HiddenFriendLoopsCrouchFramesAndAFoundOneItsFoundFrames()
    {
        Load(1);
        SpriteRenderer look = Scenes.manager.npcs[0].GetComponentInChildren<SpriteRenderer>();
        // The crouch loop shows frame 1 at 0.14 s and frame 0 again at 0.26 s.
        Engine.Run(0.14f);
        Assert.Equal("crouch 1", look.sprite.name);
        Engine.Run(0.12f);
        Assert.Equal("crouch 0", look.sprite.name);
        Engine.Run(1);
        Find(Scenes.manager.npcs[0]);
        Assert.StartsWith("found ", look.sprite.name);
    }

    [Fact]
    public void CameraEasesTowardsThePlayerWithinBoundsUntilTheEnding()
    {
        Load(1);
        Engine.Run(1);
        Transform cam = Camera.main.transform;
        // A 0.6 s hold puts the player at x = 3; the camera is partway there at once and reaches 3
        // one second later.
        Scenes.Hold("Horizontal", 1, 0.6f);
        Assert.InRange(cam.position.x, 0.5f, 2.5f);
        Engine.Run(1);
        Assert.Equal(3, cam.position.x, 2);
        // Long holds right and down push the player past the bounds, where the camera stops at x
        // 5.5 and y -3.8; after the ending it moves to x 20.
        Scenes.Hold("Horizontal", 1, 2);
        Scenes.Hold("Vertical", -1, 2);
        Engine.Run(1);
        Assert.Equal(5.5f, cam.position.x, 2);
        Assert.Equal(-3.8f, cam.position.y, 2);
        Engine.Run(30);
        Assert.Equal(20, cam.position.x, 2);
    }

    [Fact]
    public void EndingPlaysOutWhenTheTimeRunsOut()
    {
        Load(1);
        // Nothing plays at 29.9 s; "transition" has started by 30.1 s. The HUD hides and end music
        // starts by 32.1 s, the message by 33.6 s, the text by 36.6 s and the button by 39.6 s.
        Engine.Run(29.9f);
        Assert.Null(Scenes.end.myAudio.lastPlayed);
        Engine.Run(0.2f);
        Assert.Equal("transition", Scenes.end.myAudio.lastPlayed.name);
        Engine.Run(2);
        Assert.Equal("end music", Scenes.end.myAudio.lastPlayed.name);
        Assert.True(Scenes.end.myAudio.isPlaying);
        Assert.False(Scenes.hud.activeSelf);
        Assert.True(Scenes.transition.GetFloat("Radius") <= 0);
        Engine.Run(1.5f);
        Assert.True(Scenes.message.activeSelf);
        Assert.False(Scenes.ending.gameObject.activeSelf);
        Engine.Run(3);
        Assert.Equal(Scenes.end.noneFounded, Scenes.ending.text);
        Assert.True(Scenes.ending.gameObject.activeSelf);
        Assert.False(Scenes.button.activeSelf);
        Engine.Run(3);
        Assert.True(Scenes.button.activeSelf);
        Assert.InRange(Scenes.transition.GetFloat("Radius"), 1, 1.05f);
    }

    [Theory]
    [InlineData(1, "Some found.")]
    [InlineData(2, "All found!")]
    public void EndingTextTellsHowManyFriendsWereFound(int found, string text)
    {
        Load(1);
        Engine.Run(1);
        for (int i = 0; i < found; i++) Find(Scenes.manager.npcs[i]);
        // Thirty-six more seconds pass the point at which the ending text appears.
        Engine.Run(36);
        Assert.Equal(text, Scenes.ending.text);
    }

    [Fact]
    public void PlayAgainReloadsAFreshRound()
    {
        Load(1);
        Engine.Run(40);
        GameManager first = Scenes.manager;
        // By 40 s the play-again button is showing, so the click is accepted and hides it.
        Assert.True(Scenes.Click());
        Assert.False(Scenes.button.activeSelf);
        Engine.Run(2);
        Assert.False(first);
        // Two seconds later the old manager is destroyed and the new one is the static instance,
        // with a full timer.
        Assert.Same(Scenes.manager, GameManager.instance);
        Engine.Run(0.1f);
        Assert.Equal("30", Scenes.timer.text);
        Assert.Equal("left: 2", Scenes.friends.text);
    }

    [Fact]
    public void TransparencySortIsSetAlongYWhenTheEngineStarts()
    {
        // Both settings are reset first, so the checks prove Load itself sets them.
        GraphicsSettings.transparencySortMode = TransparencySortMode.Default;
        GraphicsSettings.transparencySortAxis = Vector3.zero;
        Load(0);
        Assert.Equal(TransparencySortMode.CustomAxis, GraphicsSettings.transparencySortMode);
        Assert.Equal(new Vector3(0, 1, 0), GraphicsSettings.transparencySortAxis);
    }

    [Fact]
    public void GizmosDrawTheFourReachLines()
    {
        Load(1);
        StringWriter output = new StringWriter();
        // Gizmo lines go to the console, so capturing it lets the test read them.
        Console.SetOut(output);
        Engine.Broadcast("OnDrawGizmos");
        string green = "gizmo RGBA(0.00, 1.00, 0.00, 1.00) (0.00, 0.00, 0.00) -> ";
        // Four green lines run from the origin to one unit up, down, right and left, in that
        // order.
        Assert.Equal(new[] { "(0.00, 1.00, 0.00)", "(0.00, -1.00, 0.00)", "(1.00, 0.00, 0.00)", "(-1.00, 0.00, 0.00)" }.Select(end => green + end),
            output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }
}
