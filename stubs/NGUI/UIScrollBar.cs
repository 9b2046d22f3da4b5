// Stand-in for NGUI's UIScrollBar: the scripts only hold a reference to one.
using UnityEngine;

public class UIScrollBar : MonoBehaviour {
}
