/*
 * Holds static match state that every handler reads: whether play continues, and the number of
 * living merchants on each side.
 */
using UnityEngine;

public class GlobalValues : MonoBehaviour
{
    public static bool active = true;
    public static int leftMerchants = 0;
    public static int rightMerchants = 0;

    public static void Reset()
    {
        active = true;
        leftMerchants = 0;
        rightMerchants = 0;
    }
}
