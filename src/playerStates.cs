/*
 * Three player state values, numbered 0 to 2.
 */
using UnityEngine;

[AddComponentMenu("UrbanReignSystem/Animation/Animations")]
public enum playerStates
{

	Player_01,

	Player_02,

	Player_03
}
