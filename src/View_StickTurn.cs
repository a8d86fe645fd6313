/*
 * Joystick that loads the "turn" icon and otherwise keeps the base stick behaviour, including its
 * empty Exec.
 */
using UnityEngine;

public class View_StickTurn : View_Stick
{
    public View_StickTurn()
        : base("turn")
    {
    }
}
