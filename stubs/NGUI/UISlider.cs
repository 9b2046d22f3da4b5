// Stand-in for NGUI's UISlider: a 0..1 value that runs onChange when it is set to a new value (and on the first set).
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private float sliderValue = 1f;
	[System.NonSerialized] private bool valueSet;

	public float value {
		get { return sliderValue; }
		set {
			float v = Mathf.Clamp01(value);
			if (valueSet && v == sliderValue) return;
			valueSet = true;
			sliderValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}
