/*
 * Declares an empty component with no fields or behavior of its own.
 */
using UnityEngine;
using DG.Tweening;

public class MultiPlayController : MonoBehaviour {

}
