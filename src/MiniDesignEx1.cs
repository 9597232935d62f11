/*
 * Three turn managers spawn enemy waves from pooled prefabs, one enemy per scheduled call in
 * BeginTurn. Each Start adds up how many enemies its config entries will produce into totalEnemy,
 * and BeginTurn passes that total as the call count. Each call spawns from the current entry, sets
 * its speed and HP, consumes one unit of that entry and moves the shared turn index on when the
 * entry runs out. Ex1 counts by number, Ex2 by a list of spawn offsets, and ExBomb spawns under a
 * pooled warning after a delay.
 */
using PathologicalGames;
using ZenveZa;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ParamTurnEx1
{
    public float speedTurn = 4f;
    public int hpTurn = 4;
}
[Serializable]
public class MiniTurnEx1 : MiniTurn
{
    [Tooltip("Số lượng enemy được sinh ra")]
    public int number;

    public ParamTurnEx1 ParamEx1;
}
public class MiniDesignEx1 : TurnManager
{
    public MiniTurnEx1[] listMiniTurn;

    float hpPower;

    protected virtual void Start()
    {
        totalEnemy = 0;
        if (listMiniTurn.Length > 0)
        {
            // Entries with number zero or below are raised to 1. The spawn lambda spawns before it
            // decrements, so such an entry would still spawn once while adding nothing to
            // totalEnemy. Example: numbers {2, 0, 3} become {2, 1, 3}, and totalEnemy is 6.
            foreach (MiniTurnEx1 miniTurn in listMiniTurn)
            {
                if (miniTurn.number <= 0)
                {
                    miniTurn.number = 1;
                }
                totalEnemy += miniTurn.number;
            }
        }
        hpPower = Helper.GetHPPower();
    }

    protected override void BeginTurn()
    {
        // turn is captured by the lambda and shared across calls. With numbers {2, 3}, calls 1-2
        // spawn listMiniTurn[0]; its number then reaches 0 and turn becomes 1, so calls 3-5 spawn
        // listMiniTurn[1].
        int turn = 0;

        this.DoActionEveryTime(timeToNextEnemy, totalEnemy, () =>
        {
            Transform trans = PoolManager.Pools["EnemyPool"].Spawn(listMiniTurn[turn].enemyPrefab, this.transform.position, this.transform.rotation, this.transform);
            var enemy = trans.GetComponent<BaseEnemy>();
            enemy.M_SplineMove.speed = listMiniTurn[turn].ParamEx1.speedTurn;

            // With a positive hpPower, HP scales from baseHP, which is filled from maxHP the first
            // time. A reused pooled instance therefore scales from its unscaled value, not from
            // the maxHP written here last time. Example: maxHP 20 and hpPower 1.5 give 30 on every
            // spawn. Otherwise HP is the entry's fixed hpTurn.
            int hp = 1000;
            if (hpPower > 0)
            {
                if (enemy.baseHP == 0)
                    enemy.baseHP = enemy.maxHP;
                hp = (int)(enemy.baseHP * hpPower);
            }
            else
            {
                hp = listMiniTurn[turn].ParamEx1.hpTurn;
            }

            enemy.maxHP = hp;
            this.InitEnemy(enemy, listMiniTurn[turn]);

            listMiniTurn[turn].number--;

            if (listMiniTurn[turn].number <= 0)
            {
                turn++;
            }
        });

        base.BeginTurn();
    }
}



#region
[Serializable]
public class ParamTurnEx2
{
    public float speedTurn = 4f;
    public int hpTurn = 4;
}
[Serializable]
public class MiniTurnEx2 : MiniTurn
{
    [Tooltip("Vị trí enemy được sinh ra")]
    public List<Vector2> startPosition;

    public ParamTurnEx2 ParamEx2;
}
public class MiniDesignEx2 : TurnManager
{
    public MiniTurnEx2[] listMiniTurn;

    float hpPower;

    protected virtual void Start()
    {
        totalEnemy = 0;
        if (listMiniTurn.Length > 0)
        {
            foreach (MiniTurnEx2 miniTurn in listMiniTurn)
            {
                // An empty list gets one zero offset, so the entry still spawns one enemy at the
                // manager's position and counts once in totalEnemy.
                if (miniTurn.startPosition.Count <= 0)
                {
                    miniTurn.startPosition.Add(Vector3.zero);
                }
                totalEnemy += miniTurn.startPosition.Count;
            }
        }
        hpPower = Helper.GetHPPower();
    }

    protected override void BeginTurn()
    {
        int turn = 0;

        this.DoActionEveryTime(timeToNextEnemy, totalEnemy, () =>
        {
            
            // The spawn point is the manager's position plus the entry's first remaining offset,
            // which RemoveAt(0) below consumes. Example: offsets {(1,0), (-1,0)} spawn at x+1 then
            // at x-1, and then turn advances.
            Transform trans = PoolManager.Pools["EnemyPool"].Spawn(listMiniTurn[turn].enemyPrefab, this.transform.position + (Vector3)listMiniTurn[turn].startPosition[0], this.transform.rotation, this.transform);
            var enemy = trans.GetComponent<BaseEnemy>();
            enemy.M_SplineMove.speed = listMiniTurn[turn].ParamEx2.speedTurn;

            int hp = 1000;
            if (hpPower > 0)
            {
                if (enemy.baseHP == 0)
                    enemy.baseHP = enemy.maxHP;
                hp = (int)(enemy.baseHP * hpPower);
            }
            else
            {
                hp = listMiniTurn[turn].ParamEx2.hpTurn;
            }

            enemy.maxHP = hp;
            this.InitEnemy(enemy, listMiniTurn[turn]);

            listMiniTurn[turn].startPosition.RemoveAt(0);

            if (listMiniTurn[turn].startPosition.Count <= 0)
            {
                turn++;
            }
        });

        base.BeginTurn();
    }
}
#endregion

#region
[Serializable]
public class ParamTurnExBomb
{
    public float speedTurn = 4f;
    public int hpTurn = 4;
}

public class MiniDesignExBomb : TurnManager
{
    public MiniTurnExBomb[] listMiniTurn;

    float hpPower;

    [HideInInspector]
    public WarningBomb warningBomb;

    [SerializeField]
    private GameObject Warning;
    private float timeDelay = 5f;

    Vector2 posWarning = new Vector2(0, 7.13f);

    protected virtual void Start()
    {
        totalEnemy = 0;
        if (listMiniTurn.Length > 0)
        {
            foreach (MiniTurnExBomb miniTurn in listMiniTurn)
            {
                if (miniTurn.number <= 0)
                {
                    miniTurn.number = 1;
                }
                totalEnemy += miniTurn.number;
            }
        }
        hpPower = Helper.GetHPPower();
    }

    protected override void BeginTurn()
    {
        int turn = 0;

        this.DoActionEveryTime(timeToNextEnemy, totalEnemy, () =>
        {
            // Each call first shows a warning from ItemPool at the fixed posWarning. After
            // timeDelay seconds the enemy spawns at the warning's x with the manager's y and z, so
            // it lines up with whatever x the warning has by then.
            Transform myInstanceWarning = PoolManager.Pools["ItemPool"].Spawn(Warning, posWarning, Quaternion.identity);
            this.Delay(timeDelay, () =>
            {
                // warningBomb is overwritten by each delayed spawn, so it refers to the most
                // recent warning.
                warningBomb = myInstanceWarning.GetComponent<WarningBomb>();

                Transform trans = PoolManager.Pools["EnemyPool"].Spawn(listMiniTurn[turn].enemyPrefab, new Vector3(warningBomb.transform.position.x, this.transform.position.y, this.transform.position.z), this.transform.rotation, this.transform);
                var enemy = trans.GetComponent<BaseEnemy>();
                enemy.M_SplineMove.speed = listMiniTurn[turn].ParamEx1.speedTurn;

                int hp = 1000;
                if (hpPower > 0)
                {
                    if (enemy.baseHP == 0)
                        enemy.baseHP = enemy.maxHP;
                    hp = (int)(enemy.baseHP * hpPower);
                }
                else
                {
                    hp = listMiniTurn[turn].ParamEx1.hpTurn;
                }

                enemy.maxHP = hp;
                this.InitEnemy(enemy, listMiniTurn[turn]);

                // The spawns come in the order of their warnings, so turn advances as in
                // MiniDesignEx1.
                listMiniTurn[turn].number--;

                if (listMiniTurn[turn].number <= 0)
                {
                    turn++;
                }
            });
        });

        base.BeginTurn();
    }
}
[Serializable]
public class MiniTurnExBomb : MiniTurn
{
    [Tooltip("Số lượng enemy được sinh ra")]
    public int number;

    public ParamTurnEx1 ParamEx1;
}
#endregion
