/*
 * Holds two character stat presets. Each method overwrites the four stats in GameControl.control;
 * for example, SetToChar1 sets speed 130 and health 95, while SetToChar2 sets 90 and 130.
 */
using UnityEngine;

public class Slot1Char : MonoBehaviour 
{
    public void SetToChar1()
    {
        GameControl.control.Speed = 130;
        GameControl.control.Stamina = 220;
        GameControl.control.Shield = 30;
        GameControl.control.Health = 95;
    }

    public void SetToChar2()
    {
        GameControl.control.Speed = 90;
        GameControl.control.Stamina = 180;
        GameControl.control.Shield = 80;
        GameControl.control.Health = 130;
    }
}
