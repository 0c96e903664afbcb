/*
 * Holds one static flag that is true at startup and shared across the whole process.
 */
using UnityEngine;

public class GameLocalData {
    public static bool firstMenuView = true;
}
