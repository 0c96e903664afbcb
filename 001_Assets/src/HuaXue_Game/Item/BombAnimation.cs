/*
 * Declares an empty MonoBehaviour component that adds no data or behaviour of its own.
 */
using UnityEngine;

public class BombAnimation : MonoBehaviour
{
}
