using UnityEngine;

/// <summary>
/// The stick that JoystickPlayerExample reads; it adds nothing to Joystick.
/// </summary>
public class VariableJoystick : Joystick
{

}
