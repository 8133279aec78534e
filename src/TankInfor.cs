/*
 * A plain record of a tank's type name, its level as text and whether it is special.
 */
using UnityEngine;

public class TankInfor {
    public string Tank;
    public string Level;
    public bool IsSpecial;
}
