// Stand-in for the player's character-controller component from a third-party asset (not that
// asset): the scripts only find it to reach the player's transform, so it has no members of its own.
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
}
