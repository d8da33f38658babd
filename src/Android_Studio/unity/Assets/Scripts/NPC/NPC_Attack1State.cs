/*
 * Empty NPC attack state; all its behavior comes unchanged from CharacterState.
 */
using UnityEngine;

public class NPC_Attack1State : CharacterState
{
}
