/*
 * Stores one pitch shift value on an object, defaulting to 1.
 */
using UnityEngine;

public class VoxPitchShiftData : MonoBehaviour
{
	public float pitch_shift_value = 1.0f;
}
