// Stand-in for NGUI's UIGrid: the game only names the type.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
}
