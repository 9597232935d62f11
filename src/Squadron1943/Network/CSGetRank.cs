/*
 * Request for a rank, carrying an integer type code and a name, sent under Events.GET_RANK.
 */
using LanleFen;

namespace Squadron1943.Network
{
    public class CSGetRank : LanleFen.CSMessage
    {
        public int type;
        public string name;

        public CSGetRank(int type, string name)
        {
            this.type = type;
            this.name = name;
        }

        public override string GetEvent()
        {
            return Events.GET_RANK;
        }
    }
}
