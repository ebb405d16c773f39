/*
 * Game-wide counters, limits and flags, kept as static fields that any class reads and writes.
 * They keep their values until code sets them again.
 */
using UnityEngine;

public static class SETTINGS
{
    public static int maxClicks = 3;
    public static int objectsClicked = 0;

    public static int maxDadMoves = 40;
    public static int dadMoves = 0;
    public static int dadLife = 1;
    public static int maxDadLife = 4;

    public static int DadLifeBad = 3;
    public static int DadLifeCritical = 1;

    public static bool hasWon = false;
    public static bool keyPlaced = false;
    public static bool foundKey = false;
    public static bool atCupboard = false;
}
