/*
 * A component with no fields or methods, so attaching it adds no behaviour of its own.
 */
using UnityEngine;

public class Rock : MonoBehaviour {
}
