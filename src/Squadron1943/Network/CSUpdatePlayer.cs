namespace Squadron1943.Network
{
    public class CSUpdatePlayer : CSMessage
    {
        public Player player;

        public CSUpdatePlayer(Player player)
        {
            this.player = player;
        }

        public override string GetEvent()
        {
            return "update_player";
        }
    }
}
