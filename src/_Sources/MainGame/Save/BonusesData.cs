/*
 * Stores a count for each bonus type and returns one by index, from 0 for Axe through 7 for
 * Metheor; any other index returns 0. The counts are public fields, so the inspector or other
 * scripts can set them.
 */
using UnityEngine;

public class BonusesData : MonoBehaviour {

    public int Axe;
    public int Time;
    public int Brush;
    public int TNT;
    public int Rocket;
    public int Bomb;
    public int Shuffle;
    public int Metheor;

    public int GetBonusInfo(int bonus)
    {
        switch (bonus)
        {
            case 0:
                return Axe;
            case 1:
                return Time;
            case 2:
                return Brush;
            case 3:
                return TNT;
            case 4:
                return Rocket;
            case 5:
                return Bomb;
            case 6:
                return Shuffle;
            case 7:
                return Metheor;
        }

        return 0;
    }
}
