// Small replacement for the vehicle-controller package's mobile input class (outside code, not
// shipped here): it keeps the controller that the settings panel picks.
using UnityEngine;

public class RCC_MobileButtons : MonoBehaviour
{
    /// <summary>0 arrow buttons, 1 tilt, 2 steering wheel.</summary>
    public int controllerType;

    public void ChangeController(int index)
    {
        controllerType = index;
    }
}
