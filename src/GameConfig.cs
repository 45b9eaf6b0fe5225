/*
 * Prefab type codes, which are passed around as int to the pool and to prefab lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameConfig
{
    public enum PrefabEnum
    {
        Null = 0,
        Busketball = 1,
        WhiteCap = 2,
        Brick = 3,
        Stool = 4,
        Skill1 = 5,
        Skill2 = 6,
        LiuLian = 7,
        Pumpkin = 8,
        YellowCup = 9,
        Winebucket = 10,
        Bomb = 11,
    }
}
