/*
 * Tracks for each social kind whether its reward can be claimed and whether it has been claimed,
 * stored in SaveGame under the kind's enum name. Start seeds unclaimed records on first run and
 * loads all of them into social. Before any method below runs, Start must have allocated that
 * array. Reward amounts and friend targets come from SocialInteractionSheet rows keyed by the
 * kind's int value.
 */
using BayatGames.SaveGamePro;
using Elite.Constant;
using System;

namespace Elite.Data
{
 public class SocialInteractiveHandler : EliteNewSingleton<SocialInteractiveHandler>
 {
     public static event Action<int> ClaimRewardSocial  =
                                (int a) => {}; 

     /// <summary>
     /// Indexes 0..8 are cast to SocialKind for keys; an undefined value's ToString yields its
     /// number, not a name.
     /// </summary>
     public const int numberOfSocialKind = 9;

     public SocialData[] social;  

     void Start()
     {
         // Only the LikeFacebook key is tested before all nine records are written.
         if(!SaveGame.Exists(SocialKind.LikeFacebook.ToString()))
         {
            for (int i = 0; i < numberOfSocialKind; i++)
            {
                SaveGame.Save<SocialData>(((SocialKind)i).ToString(),new SocialData(false,false,string.Empty));
            }
         }

         social = new SocialData[numberOfSocialKind]; 
         for (int i = 0; i < numberOfSocialKind; i++)
         {  
            social[i] = new SocialData();
            social[i] = SaveGame.Load<SocialData>(((SocialKind)i).ToString());
         }  
     }

     //có nhiều social thể  kích hoạt trước khi nhận thưởng. 
     public void CanClaimReward(SocialKind kind)
     {
       // Several kinds can be marked claimable before any of them is claimed.
       social[(int) kind].isCanClaim = true;
       SaveGame.Save<SocialData>(kind.ToString(),social[(int) kind]);
     }
     
     // nhấn claim xong
     public void ClaimReward(SocialKind kind)
     {
        // Doesn't consult CheckCanClaimReward; it sets both flags, raises ClaimRewardSocial with
        // the sheet price, then saves.
        social[(int) kind].isCanClaim = true;
        social[(int) kind].isClaimed = true;

        //add
        ClaimRewardSocial(SocialInteractionSheet.Get((int) kind).price);

        SaveGame.Save<SocialData>(kind.ToString(),social[(int) kind]);
     }

    public bool CheckCanClaimReward(SocialKind kind)
    {
       // True only after CanClaimReward and before ClaimReward for that kind.
       return social[(int) kind].isCanClaim
              && ! social[(int) kind].isClaimed ;
    }

    public int GetRewardNumber(SocialKind kind)
    {
       return SocialInteractionSheet.Get((int) kind).price;
    }

    public int GetTargetNumberOfFriend(SocialKind kind)
    {
        return SocialInteractionSheet.Get((int) kind).numberOfFriend;
    }
 }

 /// <summary>
 /// Saved per kind; dateTimeClaim is seeded as an empty string.
 /// </summary>
 public class SocialData
 {
     public bool isCanClaim;
     public bool isClaimed;
     public string dateTimeClaim;

     public SocialData(){}

     public SocialData(bool canClaim,bool claimed)
     {
         isCanClaim = canClaim;
         isClaimed = claimed;
     }

     public SocialData(bool canClaim,bool claimed,string dateClaim)
     {
         isCanClaim = canClaim;
         isClaimed = claimed;
         dateTimeClaim = dateClaim;
     }
 }
}
