/*
 * Empty message whose only content is its event name, "ping_".
 */
namespace Squadron1943.Network
{
    public class CSPing : LanleFen.CSMessage
    {
        public CSPing()
        {
            
        }

        public override string GetEvent()
        {
            return "ping_";
        }

    }
}
