/*
 * Event names shared by requests and replies. A request and its reply use the same constant; for
 * example, CSEndlessScore and SCEndlessScore both use ENDLESS_SCORE.
 */
namespace Squadron1943.Network
{
    public class Events
    {
        public const string UPDATE_PLAYER = "update_player";
        public const string LOCAL_LEVEL_VALUE = "local_level_value";
        public const string CS_GET_LEADERBOARD = "cs_get_leaderboard";
        public const string CS_CONNECT_FACEBOOK = "cs_connect_facebook";
        public const string ENDLESS_SCORE = "endless_score";
        public const string EVENT_SCORE = "event_score";
        public const string GET_RANK = "get_rank";
        public const string FACEBOOK_CONNECT = "facebook_connect";
        public const string FACEBOOK_FRIENDS = "facebook_friends";
    }
}
