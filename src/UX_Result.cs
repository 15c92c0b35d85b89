/*
 * An empty scene behaviour that adds nothing to MonoBehaviour.
 */
using UnityEngine;

public class UX_Result : MonoBehaviour {
}
