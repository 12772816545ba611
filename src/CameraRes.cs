/*
 * Forces an 800 by 600 windowed resolution when the object wakes.
 */
using UnityEngine;


public class CameraRes : MonoBehaviour
{
    void Awake () {
        Screen.SetResolution(800, 600, false);
    }
}
