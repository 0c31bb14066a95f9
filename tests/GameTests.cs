/*
 * Xunit tests drive the arena frame by frame through the static Engine, setting Input values, the
 * mouse position and body states, then checking positions, velocities, texts, particle settings
 * and camera fields. The constructor sends console output into log, seeds Random, builds and
 * starts the Arena scene, stuns each AI after the first player and steps one frame, so each test
 * starts from the same scene. Place, Remove and Hit set up a situation, and Run then steps sixty
 * frames per second asked for.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test loads the arena afresh and drives it as the example does: input values, positions and
// frames. The tests of one class run one at a time, as the engine is static.
public class GameTests
{
    /// <summary>
    /// Collects everything written to the console. Hit clears it, so the stun message checks see
    /// only what that hit wrote.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        System.Console.SetOut(log);
        // A fixed seed makes Unity's random draws repeat from run to run.
        Random.InitState(7);
        Engine.AddScene("Arena", Arena.Build);
        Engine.Start("Arena");
        // The AIs start stunned, so that none dashes at another before a test has placed them.
        foreach (var name in Arena.players.Skip(1)) Find(name).GetComponent<AI>().stunned = true;
        Engine.Frame();
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static Rigidbody2D Body(string name) => Find(name).GetComponent<Rigidbody2D>();
    static string Text(string player) => Find(player + " Text").GetComponent<Text>().text;
    /// <summary>
    /// Filters the objects tagged "Untagged" by name, so every clone of a prefab comes back rather
    /// than the single object that Find returns. Objects carrying another tag are never listed.
    /// </summary>
    static GameObject[] All(string name) => GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == name).ToArray();
    /// <summary>
    /// Clamps a point into x from -7 to 7 and y from -3 to 5, where the camera is expected to sit.
    /// For example, Blue at (10, -3) gives (7, -3).
    /// </summary>
    static Vector2 Followed(Vector2 p) => new Vector2(Mathf.Clamp(p.x, -7, 7), Mathf.Clamp(p.y, -3, 5));

    static void Run(float seconds)
    {
        // Counts frames while i is below the float product, so a fractional product rounds up.
        // Run(0.075f) gives 4.5, so it runs five frames.
        for (int i = 0; i < seconds * 60; i++) Engine.Frame();
    }

    static void Press(string button)
    {
        // The button is held for exactly one frame and released on the next, so scripts see a
        // single press and the tests can read its effect at once.
        Input.Set(button, 1);
        Engine.Frame();
        Input.Set(button, 0);
        Engine.Frame();
    }

    // Puts bodies at rest, or moving, twice around one frame, so that no force or knock from
    // before lingers and each script has seen them there.
    static void Place(params (string name, float x, float y, float vx, float vy)[] bodies)
    {
        for (int pass = 0; pass < 2; pass++)
        {
            // The frame falls between the two passes, so the bodies end in the requested state
            // rather than wherever physics moved them during that frame.
            if (pass == 1) Engine.Frame();
            foreach (var (name, x, y, vx, vy) in bodies)
            {
                Find(name).transform.position = new Vector3(x, y, 0);
                Body(name).velocity = new Vector2(vx, vy);
                Body(name).angularVelocity = 0;
            }
        }
    }

    // Takes players off the stage; their pointers forget whom they last touched, so that they
    // write no score text.
    static void Remove(params string[] names)
    {
        foreach (var name in names) UnityEngine.Object.Destroy(Find(name));
        // Unity destroys objects at the end of a frame, so one frame passes before the pointers
        // are reached. The Triangle objects are found by their own names after their player is
        // gone.
        Engine.Frame();
        foreach (var name in names) Find(name + " Triangle").GetComponent<RespawnScript>().killer = null;
    }

    // Leaves Blue alone on the stage.
    static void Alone() => Remove("Red", "Green", "Yellow");

    // Red, stunned so that it neither steers nor dashes, slides into Blue resting on the ground;
    // returns the gibs that the hit throws.
    GameObject[] Hit(float speed)
    {
        // Only Blue and Red remain, so no third body takes part in the collision.
        Remove("Green", "Yellow");
        Find("Red").GetComponent<AI>().stunned = true;
        var before = All("Gibs(Clone)");
        // Clearing the log here leaves in it only what the hit writes.
        log.GetStringBuilder().Clear();
        Place(("Blue", 0, -3, 0, 0), ("Red", -1.5f, -3, speed, 0));
        // The run time shrinks with speed: 0.5 / 20 + 0.05 = 0.075 s, which is five frames at
        // speed 20.
        Run(0.5f / speed + 0.05f);
        // Except drops the gibs that existed before, leaving only those this hit threw.
        return All("Gibs(Clone)").Except(before).ToArray();
    }

    [Fact]
    public void BlueRollsOnTheAxisAimsAtTheCursorAndDiesBelowTheStage()
    {
        Alone();
        Place(("Blue", 8, -3, 0, 0));
        Input.mousePosition = new Vector3(1500, 900, 0);
        Input.Set("Horizontal1", 1);
        Run(1);
        var blue = Find("Blue").transform.position;
        // Holding Horizontal1 from x = 8 carries Blue past x = 9, and its negative angular
        // velocity shows it rolling clockwise.
        Assert.True(blue.x > 9 && Body("Blue").angularVelocity < 0);
        Vector2 aim = Find("Blue Triangle").transform.position - blue, toCursor = Find("Cursor").transform.position - blue;
        // The Triangle stays one unit from Blue's centre, on the line to the cursor.
        Assert.Equal(1, aim.magnitude, 3);
        Assert.Equal(0, (aim - toCursor.normalized).magnitude, 3);
        Run(4);
        // Four more seconds of rolling right take Blue off the stage, and its death explosion is
        // cyan.
        Assert.False(Find("Blue"));
        Assert.Equal(Color.cyan, Find("DeathExplosion(Clone)").GetComponent<ParticleSystem>().startColor);
    }

    [Fact]
    public void TheAIChasesTheNearestPlayer()
    {
        Remove("Yellow");
        // Blue is 8 units to the left and Green 9 to the right, so the nearest player is Blue and
        // Red must head left.
        Place(("Red", 0, -3, 0, 0), ("Blue", -8, -3, 0, 0), ("Green", 9, -3, 0, 0));
        Run(1); // the AIs come out of their stun on the way
        Assert.True(Body("Red").velocity.x < 0);
        Assert.True(Find("Red Triangle").transform.position.x < Find("Red").transform.position.x);
    }

    [Fact]
    public void AFastHitKnocksBackShakesTheCameraAndStunsAndTintsTheOther()
    {
        var gibs = Assert.Single(Hit(20));
        Assert.Contains(" Player Stunned!", log.ToString());
        Assert.Equal(Find("Blue").transform, gibs.transform.parent);
        Assert.Equal(Color.cyan, gibs.GetComponent<ParticleSystem>().startColor);
        Assert.True(Camera.main.GetComponent<CameraShake>().shakeIntesity > 0.3f);
        // Red came in at 20 and is below 5 after the hit, which is the knockback.
        Assert.True(Body("Red").velocity.x < 5);
    }

    [Fact]
    public void AFallScoresForTheKillerAndThePlayerRespawnsAfterFiveSeconds()
    {
        Hit(20);
        // Dropping Blue far below the stage kills it, and the point goes to Red, the last player
        // to hit it.
        Place(("Blue", 30, -49, 0, 0));
        Run(0.6f);
        Assert.False(Find("Blue"));
        Assert.Equal("Score: 1", Text("Red"));
        // With Red gone, the only Blue found afterwards is the respawned body.
        Remove("Red");
        Run(6); // past the flashes of a new body
        var blue = Find("Blue");
        Assert.True(blue && !blue.GetComponent<AI>());
        Assert.Equal(Color.cyan, blue.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void TheCameraFollowsZoomsOutWhenNoneIsLeftAndInOnTheWinner()
    {
        Alone();
        Place(("Blue", 10, -3, 0, 0));
        Run(1.2f);
        var camera = Camera.main;
        // After 1.2 s the camera sits on Blue's clamped position, (7, -3).
        Assert.Equal(0, (Followed(Find("Blue").transform.position) - (Vector2)camera.transform.position).magnitude, 3);
        var script = camera.GetComponent<CameraScript>();
        // The win is forced by setting the camera's fields directly, and Blue is dropped off the
        // stage so that it must respawn.
        script.winner = "Blue";
        script.gameOverBegin = true;
        Place(("Blue", 30, -49, 0, 0));
        Run(1.5f);
        // The camera first zooms out to size 15 at the origin, then returns to size 5 centred on
        // the new Blue.
        Assert.Equal(15, camera.orthographicSize, 3);
        Assert.Equal(0, ((Vector2)camera.transform.position).magnitude, 3);
        Run(5);
        Assert.Equal(5, camera.orthographicSize, 3);
        Assert.Equal(0, ((Vector2)(Find("Blue").transform.position - camera.transform.position)).magnitude, 2);
    }

    [Fact]
    public void TheCameraShakesAndSettles()
    {
        Alone();
        Run(1.2f);
        var shake = Camera.main.GetComponent<CameraShake>();
        shake.shakeIntesity = 0.5f;
        Engine.Frame();
        var offset = (Vector2)Camera.main.transform.position - Followed(Find("Blue").transform.position);
        // Each axis of the shake offset stays within the intensity of 0.5.
        Assert.True(offset.magnitude > 0 && System.Math.Abs(offset.x) <= 0.5f && System.Math.Abs(offset.y) <= 0.5f);
        Run(0.6f);
        // After 0.6 s the intensity is back to zero, and the camera returns to the clamped follow
        // point.
        Assert.Equal(0, shake.shakeIntesity);
        Assert.Equal(0, ((Vector2)Camera.main.transform.position - Followed(Find("Blue").transform.position)).magnitude, 4);
    }

    [Fact]
    public void TheCursorFollowsTheMouseHidden()
    {
        Alone();
        Input.mousePosition = new Vector3(1500, 300, 0);
        Engine.Frame();
        var camera = Camera.main.transform.position;
        // With the mouse at (1500, 300), the cursor is expected at 10 units right and 40/9 below
        // the camera, at z = -1.
        Assert.Equal(0, (Find("Cursor").transform.position - new Vector3(camera.x + 10, camera.y - 40 / 9f, -1)).magnitude, 3);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
    }

    [Fact]
    public void GibsStartFromTheSpeedOfTheBodyHitAndDetachWhenSpent()
    {
        var gibs = Assert.Single(Hit(20));
        Assert.True(gibs.GetComponent<ParticleSystem>().emissionRate > 0);
        Assert.Equal(Find("Blue").transform, gibs.transform.parent);
        Run(0.3f);
        // After 0.3 s the gibs no longer have a parent, so they stay where they were left.
        Assert.False(gibs.transform.parent);
    }

    [Fact]
    public void SparksFlyFromAFastLandingStopAfterASecondAndGoAfterFive()
    {
        Alone();
        // Blue comes down to the right at (8, -8), and the sparks take that speed as their start
        // speed of 8 and emit at 800.
        Place(("Blue", -8, -2, 8, -8));
        Run(0.3f);
        var sparks = Find("Sparks(Clone)").GetComponent<ParticleSystem>();
        Assert.Equal(Find("Blue").transform, sparks.transform.parent);
        Assert.Equal(800, sparks.emissionRate, 1);
        Assert.Equal(8, sparks.startSpeed, 1);
        Run(1);
        Assert.Equal(0, sparks.emissionRate);
        Place(("Blue", 0, -3, 0, 0));
        Run(4);
        // Unity's bool test on a destroyed component is false, so this shows the sparks were
        // removed.
        Assert.False(sparks);
    }

    [Fact]
    public void TheAirJumpIsUsedOnceAndGivenBackOnLanding()
    {
        Alone();
        Place(("Blue", 0, -3, 0, 0));
        Run(0.1f);
        // The first press jumps from the ground, the second after 0.4 s uses the air jump, and the
        // third is refused. After two seconds on the ground, a jump is possible again.
        Press("Jump1");
        Assert.True(Body("Blue").velocity.y > 5);
        Run(0.4f);
        Press("Jump1");
        Assert.True(Body("Blue").velocity.y > 5);
        Run(0.3f);
        Press("Jump1");
        Assert.True(Body("Blue").velocity.y < 5);
        Run(2);
        Press("Jump1");
        Assert.True(Body("Blue").velocity.y > 5);
    }

    [Fact]
    public void ADashIsRefusedWithinOneAndAHalfSecondsOfTheLast()
    {
        Alone();
        Place(("Blue", -8, -3, 0, 0));
        Input.mousePosition = new Vector3(1920, 540, 0);
        Engine.Frame();
        // Dash1 is never released, so it is held every frame. The second dash fires only once 1.55
        // s have passed, over the 1.5 s limit.
        Input.Set("Dash1", 1);
        Engine.Frame();
        Assert.True(Body("Blue").velocity.magnitude > 30);
        Run(0.6f);
        Assert.True(Body("Blue").velocity.magnitude < 10);
        Run(0.95f);
        Assert.True(Body("Blue").velocity.magnitude > 25);
    }

    [Fact]
    public void AStunnedBodyIgnoresItsInputUntilTheFlashEnds()
    {
        Alone();
        Place(("Blue", -5, -3, 0, 0));
        // The stun is set on Blue's movement script. Blue stays still for 0.3 s and moves by 0.9
        // s.
        Find("Blue").GetComponent<PlayerMovement>().stunned = true;
        Input.Set("Horizontal1", 1);
        Run(0.3f);
        Assert.Equal(0, Body("Blue").velocity.x);
        Run(0.6f);
        Assert.True(Body("Blue").velocity.x > 0);
    }

    [Theory]
    [InlineData(0.5f, true)]
    [InlineData(2, false)]
    public void TheAISteersOnlyTowardATargetNoMoreThanFourUnitsBelow(float height, bool steers)
    {
        Remove("Green", "Yellow");
        Place(("Blue", 8, -3, 0, 0), ("Red", -8, -3, 0, 0));
        // The first 0.7 s lets Red come out of the stun it started with.
        Run(0.7f);
        // Blue is on y = -3. A height of 0.5 leaves Blue 3.5 below, within four units, while 2
        // leaves it 5 below, out of reach.
        Place(("Red", 0, height, 0, 0));
        Run(0.4f);
        Assert.Equal(steers, Body("Red").velocity.x > 1);
    }

    [Fact]
    public void SlowImpactsLeaveNoStunGibsOrSparks()
    {
        Assert.Empty(Hit(5));
        Assert.DoesNotContain(" Player Stunned!", log.ToString());
        var sparks = All("Sparks(Clone)");
        // A landing at 5.8 downward adds no sparks.
        Place(("Blue", 8, -2.8f, 0, -5.8f));
        Run(0.2f);
        Assert.Empty(All("Sparks(Clone)").Except(sparks));
    }

    [Fact]
    public void OnlyAPlayerKillerScoresAndTheFirstWinnerStays()
    {
        // With every player gone, only the pointers remain, so Fall sets killer and dead on a
        // pointer by hand, once per frame.
        Remove(Arena.players);
        var green = Find("Green Triangle").GetComponent<RespawnScript>();
        var camera = Camera.main.GetComponent<CameraScript>();
        void Fall(RespawnScript pointer, string killer, int times)
        {
            for (int i = 0; i < times; i++)
            {
                pointer.killer = killer;
                pointer.dead = true;
                Engine.Frame();
            }
            Engine.Frame(); // the killer's pointer may show its score a frame later
        }
        // Falls to "Ground" score for nobody.
        Fall(green, "Ground", 3);
        Fall(green, "Yellow", 1);
        Assert.Equal("Score: 1", Text("Yellow"));
        Assert.Equal("none", camera.winner);
        Fall(Find("Blue Triangle").GetComponent<RespawnScript>(), "Red", 2);
        Fall(green, "Red", 1);
        // Red scores two kills on Blue and one on Green. Green was never a killer, so its score
        // stays at 0.
        Assert.Equal("Score: 3", Text("Red"));
        Assert.Equal("Score: 0", Text("Green"));
        Assert.Equal("Red", camera.winner);
        // Yellow also reaches 3, but the winner stays Red, the first to get there.
        Fall(green, "Yellow", 2);
        Assert.Equal("Score: 3", Text("Yellow"));
        Assert.Equal("Red", camera.winner);
    }

    [Fact]
    public void ResetQuitsAndReloadBuildsTheSceneAgain()
    {
        Press("Reset");
        // Reset only sets the engine's quit flag and leaves the scene loaded.
        Assert.True(Engine.quit);
        var text = Find("Red Text");
        text.GetComponent<Text>().text = "Score: 2";
        Press("Reload");
        // The old text object is destroyed by the reload, and each new text starts at "Score: 0"
        // with every player placed between y = 6 and y = 11.
        Assert.False(text);
        Assert.All(Arena.players, name => Assert.Equal("Score: 0", Text(name)));
        Assert.All(Arena.players, name => Assert.InRange(Find(name).transform.position.y, 6, 11));
    }
}
