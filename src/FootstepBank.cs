/*
 * An AudioBank of footstep clips with no added behaviour, kept as its own component type.
 */
using UnityEngine;

public class FootstepBank : AudioBank {} 
