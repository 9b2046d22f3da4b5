using UnityEngine;

/// <summary>
/// The platform SDK sample's scene: a level generator that lays rows of blocks on the floor and
/// under the ceiling, a ball-like player that Space (or a click) throws forward and up, the
/// sample's game controller that reports the score, and a camera.
/// </summary>
public static class SampleScene
{
    public static void Build()
    {
        GameObject[] blocks = { Block("block1", 1f), Block("block2", 2f), Block("block3", 3f) };
        GameObject generator = new GameObject("levelGenerator");
        generator.AddComponent<ExampleLevelGenerator>().levelElementPrefabs = blocks;

        GameObject player = new GameObject("player");
        player.transform.position = new Vector3(5f, 5f, 0f);
        player.AddComponent<SphereCollider>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<ExampleplayerController>();

        new GameObject("gameController").AddComponent<ExampleGameController>();

        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(50f, 5f, -60f);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
    }

    // A block one unit wide, its height given by its scale, as the generator reads it.
    static GameObject Block(string name, float height)
    {
        GameObject block = Engine.NewPrefab(name);
        block.tag = "GameController";
        block.transform.localScale = new Vector3(1f, height, 1f);
        block.AddComponent<BoxCollider>();
        return block;
    }
}
