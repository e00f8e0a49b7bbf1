/*
 * Enumerations naming analog sticks, input axes and joystick kinds, each ending with none.
 */
using UnityEngine;

public enum AnalogTypes{Left, Right, DPad, LTRT, none}
public enum AxisTypes{Horizontal, Vertical, DPadH, DPadV, none}
public enum JoystickType{ps3, ps2, xbox, ouya, usb, none}
