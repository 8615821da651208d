/*
 * Static state that survives scene loads, such as the pending winner code.
 */
using UnityEngine;

public static class GlobalInfo
{
    public static string LoadMapPath;
    public static int WinnerRedBlue;
    public static int DropDownLastValue;
    public static string InputNameMapField;
    public static bool NewMapCreateTrigger = false;
}
