/*
 * Sends a Player object on "update_player"; both token handlers send it once a token is obtained
 * or accepted.
 */
namespace Squadron1943.Network
{
    public class CSUpdatePlayer : LanleFen.CSMessage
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
