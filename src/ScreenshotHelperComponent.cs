/*
 * Holds an inspector-set screenshot folder and super-size factor; the component has no behaviour.
 */
using UnityEngine;

public class ScreenshotHelperComponent : MonoBehaviour
{
    public string folder = "E:/manorcafe_screenshots/";
    public int superSize = 1;

}
