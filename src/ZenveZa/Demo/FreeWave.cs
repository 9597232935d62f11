using UnityEngine;

namespace ZenveZa.Demo
{
    /// <summary>
    /// Turns started outside the waves: its child turns are templates, and StartTurn begins a copy
    /// of the named one at a place.
    /// </summary>
    public class FreeWave : SgkSingleton<FreeWave>
    {
        public void StartTurn(string turnName, Transform origin)
        {
            Transform template = transform.Find(turnName);
            TurnManager turn = Instantiate(template.gameObject, origin.position, origin.rotation, transform).GetComponent<TurnManager>();
            turn.gameObject.SetActive(true);
            turn.Begin();
        }
    }
}
