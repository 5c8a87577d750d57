public static class LevelScene { public static void Build(bool online) { } }
