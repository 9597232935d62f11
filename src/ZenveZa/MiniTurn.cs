/*
 * Serializable data for one enemy type within a turn: its prefab, extra numeric properties, and
 * trigger rules that each pair a condition with a named enemy action. Odin inspector attributes
 * decide which fields appear and which choices the dropdowns offer.
 */
using System;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ZenveZa
{
    [Serializable]
    public class MiniTurn
    {
        public GameObject enemyPrefab;

        [Tooltip("Các thuộc tính thêm của enemy")]
        public float[] properties;

        public PointAndAction[] pointAndAction;

        [Button, GUIColor(0, 1, 0)]
        public virtual void LoadAction()
        {
            // Inspector button: reads the action names from the prefab's BaseEnemy and assigns
            // that same array to every rule, so each actionName dropdown lists them.
            var enemy = enemyPrefab.GetComponent<BaseEnemy>();
            var listActionName = enemy.GetListActionName();
            foreach (var pA in pointAndAction)
            {
                pA.listAcitonName = listActionName;
            }
        }
    }

    [Serializable]
    public class PointAndAction
    {
        /// <summary>
        /// Condition kinds shown in the type dropdown. The type field stores the chosen text
        /// itself, so HideX and HideY match these exact strings; editing or reordering entries
        /// changes which saved values they recognise.
        /// </summary>
        public static string[] listType =
        {
            "Point = X",
            "Started",
            "Dead by player",
            "Point mod X = 0, Point != 0",
            "Point = Index + X",
            "Point = LastPoint - Index + X",
            "Time Out",
            "After X Millisecond",
            "Point = X and After Y seconds"
        };

        [HideInInspector] public string[] listAcitonName;

        [ValueDropdown("listType")] public string type;
        [HideIf("HideX")] public int x;
        [HideIf("HideY")] public float y;  //Y là thời gian delay của action

        [ValueDropdown("listAcitonName")] public string actionName;

        private bool HideX()
        {
            // x is hidden for Started, Dead by player and Time Out, the kinds that take no number.
            return type == listType[1] || type == listType[2] || type == listType[6];
        }

        private bool HideY()
        {
            // y is shown only for the last kind, which needs both a point and a delay.
            return type != listType[8];
        }
    }

    [Serializable]
    public class EnemyAction
    {
        /// <summary>
        /// Pairs a label with a UnityEvent so an action can be wired up in the inspector.
        /// </summary>
        public string displayName = string.Empty;
        public UnityEngine.Events.UnityEvent action;
    }
}
