namespace Elite.Constant
{
    /// <summary>
    /// The social quests; their names are the save keys.
    /// </summary>
    public enum SocialKind
    {
        LikeFacebook,
        ShareFacebook,
        JoinGroup,
        FollowInstagram,
        FollowTwitch,
        InviteFriends1,
        InviteFriends2,
        InviteFriends3,
        InviteFriends10
    }
}
