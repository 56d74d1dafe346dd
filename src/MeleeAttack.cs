/*
 * Empty component: no fields or methods, so it does nothing.
 */
using UnityEngine;

public class MeleeAttack : MonoBehaviour
{
}
