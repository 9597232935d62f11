namespace Elite.Data
{
    /// <summary>
    /// One plane upgrade kind: the levels of each aircraft in it.
    /// </summary>
    public class UpgradePlayer
    {
        private UpgradeKind kind;

        public UpgradePlayer(UpgradeKind kind)
        {
            this.kind = kind;
        }
    }
}
