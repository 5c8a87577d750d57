/// <summary>
/// None is 0. The others follow the quest keys of TextData and index DAILY_QUEST_TARGET and
/// DAILY_QUEST_REWARD.
/// </summary>
public enum DailyQuestType
{
    None,
    BuildStructures,
    EnemyKills,
    UpgradeStructures,
    EMPStunEnemies,
    MineAsteroids,
    BuildMiners,
    BuildLaserTurrets,
    StructuresDestroyed,
    PlayEndlessGames,
    CompleteCampaignGames,
    FighterKills,
    DestroyerKills,
    BuildFriendlyFighters,
    FriendlyFightersDestroyed
}
