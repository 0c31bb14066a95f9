/*
 * Builds the arena scene from code: a camera carrying the camera scripts, a cursor, and a ground
 * box tagged Obstacle. It then registers named assets with Resources: particle prefabs, a Player
 * and an AI roller prefab that share the gibs and sparks prefabs, and four tinted materials. Each
 * name in players then becomes a live roller cloned from those prefabs, with a pointer object
 * holding RespawnScript and a text reading "Score: 0". The loop fetches the prefabs and materials
 * by name, so they must be registered before it runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arena scene as the engine would load it: camera, cursor, ground, the prefabs and materials
/// that Resources serves, and the four players with their pointers and score texts.
/// </summary>
public static class Arena
{
    public static readonly string[] players = { "Blue", "Red", "Green", "Yellow" };

    public static void Build()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 10;
        camera.AddComponent<CameraScript>();
        camera.AddComponent<CameraShake>();
        new GameObject("Cursor").AddComponent<CursorScript>();
        var ground = new GameObject("Ground") { tag = "Obstacle" };
        ground.transform.position = new Vector3(0, -4, 0);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(24, 1);

        Particles("DeathExplosion");
        var gibs = Particles("Gibs");
        gibs.AddComponent<Gibs>();
        var sparks = Particles("Sparks");
        sparks.AddComponent<Sparks>();
        Roller("Player", gibs, sparks);
        // Only the AI prefab carries the AI script, so each AI clone has it and the Player clone
        // does not.
        Roller("AI", gibs, sparks).AddComponent<AI>();
        Resources.Add("Blue", new Material { name = "Blue", color = Color.cyan });
        Resources.Add("Red", new Material { name = "Red", color = new Color(1, 0.33f, 0) });
        Resources.Add("Green", new Material { name = "Green", color = new Color(0, 1, 0.42f) });
        Resources.Add("Yellow", new Material { name = "Yellow", color = Color.yellow });

        // Each player is made as RespawnScript makes one: Blue from Player, the others from AI.
        foreach (var name in players)
        {
            var pointer = new GameObject(name + " Triangle");
            var prefab = name == "Blue" ? "Player" : "AI";
            // Both bounds are ints, so the int overload is used: x is a whole number from -20 to
            // 19. Every player starts at y = 20 with the new pointer's rotation.
            var player = Object.Instantiate(Resources.Load(prefab), new Vector3(Random.Range(-20, 20), 20, 0), pointer.transform.rotation) as GameObject;
            player.name = name;
            player.GetComponent<Renderer>().material = Resources.Load(name) as Material;
            pointer.AddComponent<RespawnScript>();
            new GameObject(name + " Text").AddComponent<Text>().text = "Score: 0";
        }
    }

    static GameObject Particles(string name)
    {
        var prefab = new GameObject(name);
        prefab.AddComponent<ParticleSystem>();
        // Resources.Add takes the prefab out of the scene list, so the prefab itself is never
        // updated; only its clones are.
        Resources.Add(name, prefab);
        return prefab;
    }

    static GameObject Roller(string name, GameObject gibs, GameObject sparks)
    {
        var prefab = new GameObject(name) { tag = "Player" };
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<CircleCollider2D>().radius = 0.5f;
        prefab.AddComponent<Renderer>();
        prefab.AddComponent<PlayerMovement>();
        var scoring = prefab.AddComponent<PlayerScoring>();
        scoring.gibsPrefab = gibs;
        scoring.sparksPrefab = sparks;
        prefab.AddComponent<AudioSource>();
        Resources.Add(name, prefab);
        return prefab;
    }
}
