/*
 * Awake stores the battle camera in ins, reaching its ShakeBody.
 */
using UnityEngine;

/// <summary>The battle camera.</summary>
public class PGameCam : MonoBehaviour
{
    public static PGameCam ins;

    public ShakeBody shakeBody;

    private void Awake()
    {
        ins = this;
    }
}
