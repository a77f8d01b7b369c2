/*
 * Pulses a sprite, border and font while the menu named menuName is open, swinging alpha between 0
 * and 1 and easing scale toward animZoom and back to one. Start stores the colours, hides them if
 * alphaAnimate is set and subscribes to MenuManager events that toggle play. Update animates only
 * while play is set and the object is active on layer 8.
 */
using UnityEngine;

public class AlphaAnim : MonoBehaviour {
	public string menuName;

	public exSprite texture;
	public exSpriteBorder borderTexture;
	public exSpriteFont fontTexture;

	public float speedColor = 3.0f;
	public float speedZoom = 1.0f;

	public Vector3 animZoom = new Vector3(1.12f, 1.12f, 1f);

	public bool alphaAnimate = true;

	Color setTexCol = Color.white;
	Color setFontCol = Color.white;

	GameObject go;

	bool inc = true;

	float animVal = 0.0f;
	bool play = false;
	bool wasInit = false;



	void OnDestroy()
	{
		if(MenuManager.Instance != null)
		{
			MenuManager.Instance.MenuOpen -= Handle_MenuOpen;
			MenuManager.Instance.MenuClose -= Handle_MenuClose;
		}
	}
	
	// Use this for initialization
	void Start () {

		wasInit = true;

		if(texture != null)
		{
			setTexCol = texture.color;
			if(alphaAnimate)setTexCol.a = 0;
			texture.color = setTexCol;
		}


		if(fontTexture != null)
		{
			setFontCol = fontTexture.topColor;
			if(alphaAnimate)setFontCol.a = 0;
			fontTexture.topColor = setFontCol;
			fontTexture.botColor = setFontCol;
		}

		inc = true;
		go = gameObject;

		animVal = 0;

		MenuManager.Instance.MenuOpen += Handle_MenuOpen;
		MenuManager.Instance.MenuClose += Handle_MenuClose;

	}

	void Handle_MenuOpen (MenuWindow obj) {
		if(obj.name == menuName)
		{
			play = true;
		}
	}

	void Handle_MenuClose (MenuWindow obj) {
		if(obj.name == menuName)
		{
			play = false;
		}
	}

	void OnEnable()
	{
		if(play && wasInit)
		{
			if(MenuManager.Instance.CurrentMenu.name == menuName)
			{
				play = true;

			}
		}
	}

	float dt;
	// Update is called once per frame
	void Update () {

		if(play && go.activeSelf && go.layer == 8){

			dt = 0.01f;

			if(inc){
				// Aiming at 1.05 rather than 1 lets the clamped value actually reach 1 and flip
				// inc; for example, from 0 with speedColor 3 the first frame gives 0.0315.
				animVal = Mathf.Clamp(Mathf.Lerp(animVal, 1.05f, dt*speedColor), 0, 1);
				
				go.transform.localScale = Vector3.Lerp(go.transform.localScale, animZoom, dt*speedZoom);
				
				if(animVal >= 1){
					inc = false;
				}
			}else{
				go.transform.localScale = Vector3.Lerp(go.transform.localScale, Vector3.one, dt*speedZoom);
				
				// The -0.05 target likewise lets the value reach 0 and turn the pulse upward
				// again.
				animVal = Mathf.Clamp(Mathf.Lerp(animVal, -0.05f, dt*speedColor), 0, 1);
				
				if(animVal <= 0){
					inc = true;
				}	
			}

			if(alphaAnimate)
			{
				setTexCol.a = animVal;
				setFontCol.a = animVal;
			}

			if(texture != null){
				texture.color = setTexCol;
			}

			if(fontTexture != null)
			{
				fontTexture.topColor = setFontCol;
				fontTexture.botColor = setFontCol;
			}

			if(borderTexture != null)
			{
				// The border shares the sprite colour, including its animated alpha.
				borderTexture.color = setTexCol;	
			}

		}

	}
}
