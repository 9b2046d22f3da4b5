/*
 * Shows a bonus text that rises toward one unit above its spawn height while fading in. Once alpha
 * passes 0.9 it counts down half a second, then shouldFadeOut switches Update to scaling it,
 * fading it and destroying its object.
 */
using UnityEngine;

public class bonusPointTextController : MonoBehaviour {
	
	TextMesh textmesh;
	float showTimeout = 0.5f;
	float startYPos;
	bool shouldFadeOut;
	
	void Start () {
		
		textmesh = GetComponent<TextMesh>();
		// Font size follows screen width, for example 40 at 1024 pixels wide.
		textmesh.fontSize = Mathf.RoundToInt(40f/1024f*Screen.width);
		startYPos = transform.position.y;
		
		textmesh.color = new Color(textmesh.color.r,textmesh.color.g,textmesh.color.b,0);
		
	}
	
	void Update () {
		transform.position = Vector3.Lerp(transform.position,new Vector3(transform.position.x,startYPos+1,transform.position.z),Time.deltaTime*5);
		if(shouldFadeOut == false)
		
			textmesh.color = Color.Lerp(textmesh.color,new Color(textmesh.color.r,textmesh.color.g,textmesh.color.b,1),Time.deltaTime*10);
		
		if(textmesh.color.a > 0.9f && shouldFadeOut == false)
		{
			showTimeout -= Time.deltaTime;
			if(showTimeout < 0.01f)
				shouldFadeOut = true;
		}
		
		if(shouldFadeOut == true)
			textmesh.characterSize = Mathf.Lerp(textmesh.characterSize,1,Time.deltaTime*5);
			
		if(shouldFadeOut == true)
			textmesh.color = Color.Lerp(textmesh.color,new Color(1,1,1,0),Time.deltaTime*10);
		
		if(shouldFadeOut == true)
		if(textmesh.color.a < 0.05f)
			Destroy(gameObject);
	}
}
