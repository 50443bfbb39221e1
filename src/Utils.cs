/*
 * Converts between a row-major grid index and x,y; for example, x 2, y 1 with 5 columns gives
 * index 7.
 */
using UnityEngine;

public class Utils {
    public static int coordsToIdx(int x, int y, int columns)
    {
        return y * columns + x;
    }

    public static void idxToCoords(int idx, int columns, out int x, out int y)
    {
        y = idx / columns;
        x = idx - y * columns;
    }
}
