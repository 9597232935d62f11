namespace Elite.Data
{
    /// <summary>
    /// The daily quests, saved as numbers: the order matters.
    /// </summary>
    public enum DailyQuestType
    {
        SkyEvent,
        MiniBossStage,
        ExpPotion,
        GoldField,
        BossStage44,
        WeekendEvent,
        BoostEvent,
        DestroyBosses,
        Skills
    }
}
