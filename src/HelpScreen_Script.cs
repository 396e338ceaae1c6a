/*
 * Runs a help screen with six slides on one horizontal strip, moving the strip by a fixed step for
 * each slide. Navigation comes from three buttons picked by raycast (back, left, right) and from
 * the arrow, A, D and Escape keys. Each Update handles mouse presses, then keys, then snaps the
 * strip to its target x, then animates each button's Visual_Group with Perlin noise. Start must
 * run first: it caches Help_Group, shifts the buttons by MenuSelect_Script.aspectFactor and
 * collects each button's sibling Visual_Group. On the first and last slide the left or right arrow
 * is moved out of place.
 */
using UnityEngine;

public class HelpScreen_Script : MonoBehaviour 
{
	/// <summary>
	/// The order sets the action index that doButtonAction reads: 0 back, 1 left, 2 right. Each
	/// element's parent needs a Visual_Group child.
	/// </summary>
	public Transform[] buttonTlist;
	public Camera cam;
	
	public MenuSelect_Script menuSelectScript_H;
	
	/// <summary>
	/// Button pressed with the mouse and still held; null when none is.
	/// </summary>
	private ActiveButton activeButton;
	private Transform[] allButtonVTlist;
	
	/// <summary>
	/// Distance between slides: slide n sits at x = (n-1) * -35.6, so slide 3 is at -71.2 and slide
	/// 6 at -178.
	/// </summary>
	private float slidesGroupIncrement = 35.6f;
	
	private int numSlides = 6;
	/// <summary>
	/// Starts at 1 and is clamped to 1..numSlides.
	/// </summary>
	private int currentSlide = 1;
	
	private Transform helpGroupTransform;
	
	private float helpGroupX;
	private float wantedHelpGroupX;
	
	
	/// <summary>
	/// Keyboard highlight. GetKeyInputs keeps the index set here (0), so the Back button is the one
	/// highlighted.
	/// </summary>
	private ActiveButton highlightedButton;
	
	private Vector3 prevMousePosition;
	
	void Start() 
	{
		activeButton = null;
	
		helpGroupTransform = this.transform.Find("Help_Group");
		// helpGroupX is still 0 here, so the strip starts on the first slide.
		helpGroupTransform.localPosition = new Vector3(helpGroupX, 0f, 50f);
		
		SetButtonsAccordingToAspectRatio();
		
		allButtonVTlist = new Transform[buttonTlist.Length];
		for(int i = 0; i < buttonTlist.Length; i++)
		{
			allButtonVTlist[i] = buttonTlist[i].parent.Find("Visual_Group");
		}
		
		prevMousePosition = new Vector3(0f, 0f, 0f);
		
		highlightedButton = new ActiveButton(buttonTlist[0], buttonTlist[0].parent.localScale, 1, 0);
	}

	void Update () 
	{
		getButtonClicks();
		GetKeyInputs();
		
		SetHelpGroupPosition();
		
		ButtonDance();
		
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			print ("Back");
			menuSelectScript_H.changeScreen(Screens.mainScreen);
		}
	}
	
	void getButtonClicks()
	{
		int i;
		if (Input.GetMouseButtonDown(0))
		{
			activeButton = null;
			
			// The loop does not break, so if several buttons match, the last one wins.
			for(i = 0; i < buttonTlist.Length; i++)
			{
				if(buttonClicked(buttonTlist[i]))
				{
					activeButton = new ActiveButton(buttonTlist[i], buttonTlist[i].parent.localScale, 1, i);
				}
			}
		}
		
		
		if (activeButton != null)
		{
			// While the button is held it grows when the pointer is over it and resets when the
			// pointer leaves it.
			if(buttonClicked(activeButton.buttonT) == true)
			{
				activeButton.growScale(0f);
			}
			else
			{
				activeButton.resetScale();
			}
		}
		
		
		// The action fires only when the release happens over the same button that was pressed, so
		// dragging off cancels it.
		if (Input.GetMouseButtonUp(0) && activeButton != null)
		{
			if(buttonClicked(activeButton.buttonT) == true)
			{
				GameControler_Script.instance.PlayTapSound();
				doButtonAction(activeButton.buttonIndex);
			}
			
			activeButton.resetScale();
			activeButton = null;
		}
	}
	
	bool buttonClicked(Transform b)
	{
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)) 
		{
			// Matches by name, not by object identity.
			if (hit.transform.name == b.name) 
				return (true);
			else
				return (false);
		}
		else
			return(false);
	}
	
	void doButtonAction(int index)
	{
		if(index == 0)			//Back
		{
			print ("Back");
			menuSelectScript_H.changeScreen(Screens.mainScreen);
		}
		else if(index == 1)			//Left
		{
			currentSlide -= 1;
			// On slide 1 the clamp keeps the slide at 1, but the analytics event is still logged.
			currentSlide = Mathf.Clamp(currentSlide, 1, numSlides);
			
			wantedHelpGroupX = (currentSlide-1)*-slidesGroupIncrement;
			
			SetLeftRightButtons();
			
			print ("Help Screen Slide No." + currentSlide);
			AnalyticsManager.logEvent("Help Screen Slide No." + currentSlide);
			
			print ("left");
		}
		else if(index == 2)
		{
			currentSlide += 1;
			currentSlide = Mathf.Clamp(currentSlide, 1, numSlides);
			
			wantedHelpGroupX = (currentSlide-1)*-slidesGroupIncrement;
			
			SetLeftRightButtons();
			
			print ("Help Screen Slide No." + currentSlide);
			AnalyticsManager.logEvent("Help Screen Slide No." + currentSlide);
			
			print ("right");
		}
	}
	
	void SetButtonsAccordingToAspectRatio()
	{
		Transform newTrans;
		
		
		newTrans = transform.Find("HelpBack").transform;
		// Adds to the scene position, so each call shifts the buttons again. With aspectFactor
		// 0.5, back and left move 5 units right and right moves 5 units left.
		newTrans.localPosition = new Vector3(newTrans.localPosition.x+MenuSelect_Script.aspectFactor*10f, newTrans.localPosition.y, newTrans.localPosition.z);
		
		newTrans = transform.Find("HelpLeft").transform;
		newTrans.localPosition = new Vector3(newTrans.localPosition.x+MenuSelect_Script.aspectFactor*10f, newTrans.localPosition.y, newTrans.localPosition.z);
		
		newTrans = transform.Find("HelpRight").transform;
		newTrans.localPosition = new Vector3(newTrans.localPosition.x-MenuSelect_Script.aspectFactor*10f, newTrans.localPosition.y, newTrans.localPosition.z);
	}
	
	void SetHelpGroupPosition()
	{
		// No easing: the strip jumps to the target at once, and helpGroupX only mirrors
		// wantedHelpGroupX.
		helpGroupX = wantedHelpGroupX;
		
		helpGroupTransform.localPosition = new Vector3(helpGroupX, 0f, 50f);
	}
	
	/// <summary>
	/// Returns to slide 1 and puts both arrows back into the correct shown or hidden state.
	/// </summary>
	public void SetGroupPosToZero()
	{
		helpGroupX = 0f;
		wantedHelpGroupX = 0f;
		
		currentSlide = 1;
		SetLeftRightButtons();
	}
	
	void SetLeftRightButtons()
	{
		if(currentSlide == 1)
		{
			// Moving the arrow to y 1000 takes it away when no earlier slide exists; y 0 restores
			// it.
			transform.Find("HelpLeft").localPosition = new Vector3(transform.Find("HelpLeft").localPosition.x, 1000f, transform.Find("HelpLeft").localPosition.z);
		}
		else
		{
			transform.Find("HelpLeft").localPosition = new Vector3(transform.Find("HelpLeft").localPosition.x, 0f, transform.Find("HelpLeft").localPosition.z);
		}
		
		if(currentSlide == numSlides)
		{
			transform.Find("HelpRight").localPosition = new Vector3(transform.Find("HelpRight").localPosition.x, 1000f, transform.Find("HelpRight").localPosition.z);
		}
		else
		{
			transform.Find("HelpRight").localPosition = new Vector3(transform.Find("HelpRight").localPosition.x, 0f, transform.Find("HelpRight").localPosition.z);
		}
	}
	
	
	
	void ButtonDance()
	{
		float noiseX;
		float noiseY;
		
		// Spaces the noise phase between buttons: with 3 buttons the offset is 0.25.
		float offset = 1f/(allButtonVTlist.Length+1f);
		
		for(int i = 0; i < allButtonVTlist.Length; i++)
		{
			// Perlin output is roughly 0..1, so noiseX is about ±0.2. That gives position ±0.1,
			// tilt ±10 degrees and scale 0.9 to 1.1.
			noiseX = (Mathf.PerlinNoise((Time.time*0.7f + offset*i), 0f)-0.5f)*0.4f;
			
			noiseY = (Mathf.PerlinNoise(0f, (Time.time*0.7f + offset*i))-0.5f)*0.4f;
			
			allButtonVTlist[i].localPosition = new Vector3(noiseX*0.5f, noiseY*0.5f, 0.0f);
			
			allButtonVTlist[i].localEulerAngles = new Vector3(0f, 0f, noiseX*50f);
			
			allButtonVTlist[i].localScale = new Vector3(noiseX/2f+1f,noiseY/2f+1f, 1f);
		}
	}
	
	void GetKeyInputs()
	{
		if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
		{
			GameControler_Script.instance.PlayTapSound();
			doButtonAction(2);
		}
		else if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
		{
			highlightedButton.resetScale();
			GameControler_Script.instance.PlayTapSound();
			doButtonAction(1);
		}
		else
		{
			// With no arrow key pressed, the highlight is rebuilt and regrown every frame.
			int prevButton = highlightedButton.buttonIndex;
			
			highlightedButton.resetScale();
						
			highlightedButton = new ActiveButton(buttonTlist[prevButton], buttonTlist[prevButton].parent.localScale, 1, prevButton);
			highlightedButton.growScaleHighlight(0f);
		}
	}
	
	void ScaleDownButtons()
	{
		transform.Find("HelpBack/BackButton").localScale = new Vector3(0.25f,0.25f,1f);
		transform.Find("HelpBack/Visual_Group/Visual").localScale = new Vector3(0.3f,0.3f,1f);
		
		transform.Find("HelpLeft/LeftButton").localScale = new Vector3(0.2f,0.2f,1f);
		transform.Find("HelpLeft/Visual_Group/Visual").localScale = new Vector3(0.2f,0.2f,1f);
		
		transform.Find("HelpRight/RightButton").localScale = new Vector3(0.2f,0.2f,1f);
		// The negative x scale mirrors the right arrow's visual.
		transform.Find("HelpRight/Visual_Group/Visual").localScale = new Vector3(-0.2f,0.2f,1f);
	}
}
