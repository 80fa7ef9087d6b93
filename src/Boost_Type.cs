/*
 * Lists four boost kinds as plain enum constants numbered zero through three.
 */
using UnityEngine;

public enum Boost_Type
{

	bomb, wall,god, crystall

}
