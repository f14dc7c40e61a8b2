/*
 * Adds nothing to Joystick, so it behaves exactly as the base class.
 */
using UnityEngine;

public class FixedJoystick : Joystick
{

}
