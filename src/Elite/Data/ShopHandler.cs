using BayatGames.SaveGamePro;
using UnityEngine;
     
namespace Elite.Data
{
     /// <summary>
     /// This class has no members.
     /// </summary>
     public class ShopHandler : MonoBehaviour
     {
     }
}
