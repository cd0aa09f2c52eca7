/*
 * Drives an on-screen driving HUD from the keyboard. Each press of f, l, m, g or k flips a 0/1
 * flag and enables or disables the matching text, light or camera, while holding j shows keyText
 * over a dark overlay. init_uiControl resets these flags and elements and runs from both Start and
 * OnEnable, so re-enabling the component restores the defaults. Update also clears a nonempty
 * uiMessage after a timeout and writes the frame rate while that text is shown.
 */
using UnityEngine;

[System.Serializable]
public class uiControl : MonoBehaviour 
{
	
	//=============================
	// PUBLIC VARIABLES
	//[CAR SCRIPTS PUBLIC VARIABLES]
	//[INPUT]

	public AudioSource asLeft;
	public AudioSource asRight;

	public Transform camPosition;
	public Camera overCamera;

	public TextAsset keyText;

	//[DIRECTION LIGHT]
	public Light sun;
	//[DIRECTION LIGHT]

	//[INPUT]

	//[UI]
	public GUITexture guiLeft;
	public GUITexture guiRight;
	public GUITexture uiBlack;
	public GUITexture uiBlack_infoKey;

	public GUIText uiInfo;
	public GUIText uiSpeed;
	public GUIText uiMotorRpm;
	public GUIText uiGear;
	public GUIText uiTime;
	public GUIText uiCenter;
	public GUIText uiFps;
	public GUIText uiMessage;
	public GUIText uiLPT; //LPT=LAPTIME

	//[UI]

	public int fpsDisplay = 0;
	public int infoDisplay = 0;
	public int overCameraDisplay = 0;
	public int sunDisplay = 1;

	public int speedDisplay = 0;

	//[CAR SCRIPTS PUBLIC VARIABLES]
	//=============================

	
	//[INPUT]
	private float blinker_leftCount=-1f;
	private float blinker_rightCount=-1f;
	
	private float Blinker_Duration = 4;
	private int indexBlinder=0;
	
	private MessageData msgData = new MessageData();

	//[INPUT]
	
	//[()KEY]
	private bool fpsKey = false;
	private bool infoKey = false;
	private bool speedKey = false;
	private bool camKey = false;
	private bool sunKey = false;
	
	/// <summary>
	/// Seconds a nonempty uiMessage stays before Update clears it; each clear resets it to 4.
	/// </summary>
	private float timeLeft = 6;
	//[()KEY]

	
	
	
	public void  Start (){init_uiControl();}
	public void OnEnable() {init_uiControl();}
	
	public void init_uiControl ()
	{
		//ui
		guiLeft.enabled = false;
		guiRight.enabled = false;
		
		// Both overlays are stretched to the current screen size in pixels.
		uiBlack.pixelInset =new Rect(0, 0, Screen.width,Screen.height);
		uiBlack.enabled = true;
		
		uiBlack_infoKey.pixelInset =new Rect(0, 0, Screen.width,Screen.height);
		uiBlack_infoKey.enabled = false;

		overCameraDisplay = 0;
		overCamera.enabled = false;
		timeLeft = 4;
		fpsDisplay = 0;
		infoDisplay = 0;
		sunDisplay = 1;
		speedDisplay = 1;

		// Raises the speed text by 13% of screen height, e.g. 1080 px gives Round(140.4) = 140 px.
		float speed_height = Mathf.Round(Screen.height * 0.13f);
		uiSpeed.pixelOffset = new Vector2(0, speed_height);

		uiInfo.enabled = false;
		uiSpeed.enabled = true;
		cgDacota3D.displayCarInfo = true;
		uiMotorRpm.enabled = false;
		uiGear.enabled = false;
		uiTime.enabled = false;
		uiCenter.enabled = false;
		uiFps.enabled = false;
		uiLPT.enabled = false;

		sun.enabled = true;

		uiInfo.text =string.Empty;
		uiSpeed.text =string.Empty;
		uiMotorRpm.text =string.Empty;
		uiGear.text =string.Empty;
		uiLPT.text =string.Empty;
		uiTime.text =string.Empty;
		uiCenter.text =string.Empty;
		uiFps.text =string.Empty;

		//ui
	}


	
	public void  Update (){
		// GetKeyDown is true only on the frame the key goes down, so holding a key toggles once,
		// not every frame.
		fpsKey = Input.GetKeyDown("f");
		infoKey = Input.GetKeyDown("g");
		speedKey = Input.GetKeyDown("m");
		camKey = Input.GetKeyDown("k");
		sunKey = Input.GetKeyDown("l");
		//[KEY]

		if (Input.GetKeyDown("j")){
			uiCenter.enabled = true;
			uiCenter.text = keyText.text;
			uiBlack_infoKey.enabled = true;
		}
		
		if (Input.GetKeyUp("j")){
			uiCenter.text = string.Empty;
			uiCenter.enabled = false;
			uiBlack_infoKey.enabled = false;
		}

		//[1]
		if (fpsKey){
			if (fpsDisplay == 0){
				fpsDisplay = 1;
				uiFps.enabled = true;
			
			}else{
				fpsDisplay = 0;
				uiFps.enabled = false;
			}
		}

		//[2]
		if (sunKey){
			if (sunDisplay == 0){
				sunDisplay = 1;
				sun.enabled = true;
			
			}else{
				sunDisplay = 0;
				sun.enabled = false;
			}
		}
		
		//[3]
		if (speedKey){
			if (speedDisplay == 0){
				// Keeps the static displayCarInfo flag in step with the speed text.
				cgDacota3D.displayCarInfo = true;
				uiSpeed.enabled = true;
				speedDisplay = 1;
			
			}else{
				cgDacota3D.displayCarInfo = false;
				uiSpeed.enabled = false;
				speedDisplay = 0;
			}
		}
		
		//[4]
		if (infoKey){
			if (infoDisplay == 0){
				infoDisplay = 1;
				uiMotorRpm.enabled = true;
				uiGear.enabled = true;
				uiLPT.enabled = true;
				uiTime.enabled = true;
				uiInfo.enabled = true;
			}else{
				infoDisplay = 0;
				uiMotorRpm.enabled = false;
				uiGear.enabled = false;
				uiLPT.enabled = false;
				uiTime.enabled = false;
				uiInfo.enabled = false;
			}
		}
		
		//[5]
		if (camKey)
		{
			
			if (overCameraDisplay == 0)
			{

				overCameraDisplay = 1;
				overCamera.enabled = true;
			}else{
				overCameraDisplay = 0;
				overCamera.enabled = false;
				
			}
		}
		
		// The countdown runs only while a message is shown; below 0.1 s the text is cleared and
		// the timer reset, so the next message gets a full period.
		if (uiMessage.text != string.Empty){
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0.1f){
				timeLeft = 4;
				uiMessage.text =string.Empty;
			}	
		}
		
		if (uiFps.enabled){
			// Rate from the last frame only, e.g. deltaTime 0.016 gives 62.5, shown with one
			// decimal.
			float fps = 1 / Time.deltaTime;
			uiFps.text = fps.ToString("#,##0.0");
		}
	}
	
	public void  Main (){}
}
