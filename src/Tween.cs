/*
 * Declares a parameterless Callback delegate and an enum of four transition kinds.
 */
using UnityEngine;

public delegate void Callback();

public enum TRANSITION_TYPE{POSITION, ROTATION, COLOR, SCALE}
