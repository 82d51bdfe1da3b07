using UnityEngine;

/// <summary>
/// First-person look: the horizontal input turns the character about y and the vertical input
/// tilts the camera, both scaled by their sensitivities.
/// </summary>
[System.Serializable]
public class MouseLook
{
    public float XSensitivity = 2f;
    public float YSensitivity = 2f;
    public bool lockCursor = true;

    private Quaternion characterStart;
    private Quaternion cameraStart;
    private Quaternion characterTarget;
    private Quaternion cameraTarget;

    /// <summary>
    /// Takes the present rotations as the start that Reset returns to.
    /// </summary>
    public void Init(Transform character, Transform camera)
    {
        characterStart = character.localRotation;
        cameraStart = camera.localRotation;
        Reset();
    }

    public void LookRotation(Transform character, Transform camera, float x, float y)
    {
        characterTarget *= Quaternion.Euler(0f, x * XSensitivity, 0f);
        cameraTarget *= Quaternion.Euler(-y * YSensitivity, 0f, 0f);

        character.localRotation = characterTarget;
        camera.localRotation = cameraTarget;
    }

    /// <summary>
    /// Runs every frame: keeps the cursor locked and hidden while lockCursor is set.
    /// </summary>
    public void UpdateCursorLock()
    {
        if (!lockCursor)
            return;

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    /// <summary>
    /// Back to the rotations Init took.
    /// </summary>
    public void Reset()
    {
        characterTarget = characterStart;
        cameraTarget = cameraStart;
    }

    /// <summary>
    /// Goes on from the transforms' present rotations, after something else turned them.
    /// </summary>
    public void Reset(Transform character, Transform camera)
    {
        characterTarget = character.localRotation;
        cameraTarget = camera.localRotation;
    }
}
