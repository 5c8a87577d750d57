using UnityEngine;

// The scene files of the player: each scene is built here with the objects, children and field values
// that the game's code finds or reads.
public static class Scenes
{
	public static readonly string[] LAYERS = { "Friendly", "Enemy", "SmallEnemy", "EnemyStructure", "Neutral", "Pickup", "EnemyProjectile", "FriendlyProjectile" };

	public static void SetLayers()
	{
		for (int i = 0; i < LAYERS.Length; i++)
		{
			EngineHost.SetLayer(8 + i, LAYERS[i]);
		}
	}

	public static void Build(string name)
	{
		EngineHost.BeginSceneBuild();
		switch (name)
		{
			case "Frontend": FrontendScene.Build(); break;
			case "Intro": IntroScene.Build(); break;
			case "Level": LevelScene.Build(false); break;
			case "Online1": LevelScene.Build(true); break;
			default: Debug.LogError("no scene named " + name); break;
		}
		EngineHost.EndSceneBuild();
		if (name == "Level" || name == "Online1")
		{
			LevelScene.AfterBuild();
		}
	}
}
