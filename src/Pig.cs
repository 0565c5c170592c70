/*
 * An empty component with no behaviour of its own; attaching it to a GameObject adds nothing else.
 */
using UnityEngine;

public class Pig : MonoBehaviour
{
}
