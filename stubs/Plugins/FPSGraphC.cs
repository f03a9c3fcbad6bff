// Stand-in for the FPSGraphC frame-rate graph component: it is switched on and off, and nothing is drawn.
using UnityEngine;

public class FPSGraphC : MonoBehaviour
{
}
