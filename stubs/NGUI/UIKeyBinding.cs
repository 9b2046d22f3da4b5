// Stand-in for NGUI's UIKeyBinding: the scripts only switch one on and off; no scene binds a key.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour {
}
