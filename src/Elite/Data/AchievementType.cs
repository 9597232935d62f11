namespace Elite.Data
{
    /// <summary>
    /// The achievements, 0 to 8 without gaps: the order matters.
    /// </summary>
    public enum AchievementType
    {
        Power,
        TrialHighScore,
        UpgradeMastery,
        FieldWave,
        StageProgress,
        Boss_Tower,
        DestroyBosses,
        TotalPlayedTimes,
        ActiveSkills
    }
}
