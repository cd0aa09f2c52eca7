/*
 * Holds the text of numbered UI screens and draws the one chosen by cgDacota3D.screenMode with
 * Unity's immediate-mode GUI. The title, body text and button caption of a screen share one index,
 * the screen number. initScreen fills placeholder and fixed entries and then calls ReadScreenFile,
 * whose entries overwrite them. OnGUI reads the static state on cgDacota3D every frame. On screen
 * 22 it also writes the chosen scenario order and the next screen number back to that state.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class cgScreen : MonoBehaviour
{

    public GUISkin customSkin;

    public GUITexture uiBlack;
    public TextAsset consigne1;
    public GUIText uiMessage;

    public Texture2D icon;
	
	public	UnityScript.Lang.Array titleStrings = new UnityScript.Lang.Array();
	public	UnityScript.Lang.Array messages = new UnityScript.Lang.Array();
	public	UnityScript.Lang.Array textString = new UnityScript.Lang.Array();
	/// <summary>
	/// Zero-based index of the cell chosen in the screen 22 selection grid.
	/// </summary>
	public	int   selectOrderScenario = 0;
	
	
	public string[]  gridSujetStrings;

    int ScrInt = 2;
    string[] ScrStrings = new string[]{
											"S 0", 
											"S 1", 
											"S 2",
											"S 3", 
											"S 4", 
											"S 5", 
											"S 6",
											"S 7", 
											"S 8", 
											"S 9",  
											"S 10", 
											"S 11",
                                             "S 12",
                                             "S 13",
                                             "S 14"};
    
    int i,j;
    string line;
    /// <summary>
    /// Counts the lines ReadScreenFile examines, not including the first line, which it reads and
    /// discards.
    /// </summary>
    int  nb_line ;
	
	
	public void Start()
	{
	}
	
	public void OnEnable()
	{

	}
	

	
	public void initScreen()
	{
				
		// Gives indices 0 to 49 placeholder entries such as "Message 7", so every screen number up
		// to 49 has all three texts before some of them are overwritten.
		for(i=0;i<50;i++)
		{
            messages[i] = "Message " + (i);
			titleStrings[i] = "Tilte " + (i);

            textString[i] = "Text " + (i);
		}
		
		messages[21] = "OK";
		messages[22] = "OK";
		
		messages[30] = "Lancement de la sequence";
		titleStrings[21] = "Sequence d'initialisation";
		titleStrings[22] = "Selection de l'ordre des scenarios";

		titleStrings[30] = "Preparation de la sequence";
		
		gridSujetStrings = new string[30];

        for (i = 0; i < 30; i++)
        {
			// Grid indices run from 0 to 29 while the labels run from 1 to 30, hence i+1.
			gridSujetStrings[i] = "Groupe "+ (i+1);
		}
		
		selectOrderScenario = 0;

		// Runs last, so entries from the file replace both the placeholders and the fixed values
		// set above.
		ReadScreenFile();

		
	}
	
	
	
	public void OnGUI () 
	{
       if (cgDacota3D.screenMode == 0) 
			 return;
	
		GUI.skin					= customSkin;

       	// The panel covers 90% of each screen dimension and is centred. At 1920x1080 that gives
       	// 1728x972, with a 96-pixel left margin and a 54-pixel top margin. The uiC values are the
       	// screen centre, (960, 540), halved as integers before rounding.
       	float uiWidth       		= Mathf.Round(Screen.width   * 0.9f);
        float uiHeight      		= Mathf.Round(Screen.height  * 0.9f);
        float uiLeft        		= Mathf.Round((Screen.width - uiWidth) / 2);
        float uiTop         		= Mathf.Round((Screen.height - uiHeight) / 2);
       	float uiCWidth       		= Mathf.Round(Screen.width   / 2);
        float uiCHeight      		= Mathf.Round(Screen.height  / 2);
    
		if(cgDacota3D.screenMode != 21)
        		GUI.Box(new Rect(uiLeft,uiTop,uiWidth,uiHeight), "");              
 	
        GUI.Label(new Rect(uiLeft,uiTop+uiTop*0.5f,uiWidth,100), (string)titleStrings[cgDacota3D.screenMode]); 
	 
		switch(cgDacota3D.screenMode)
		{
			case 21: break;
			case 22:
	 			// Six columns over the 30 labels give five rows. The selection is copied to
	 			// cgDacota3D.scenarioOrder every frame as a zero-based index.
	 			selectOrderScenario = GUI.SelectionGrid(new Rect(uiCWidth - uiWidth*0.35f,uiCHeight - uiHeight*0.2f, uiWidth*0.7f, uiHeight*0.4f), selectOrderScenario, gridSujetStrings,6);
	 			cgDacota3D.scenarioOrder = selectOrderScenario;
	 			if (GUI.Button(new Rect(uiCWidth - uiWidth*0.35f, uiTop + uiHeight*0.9f - 30  , uiWidth*0.7f,60), (string)messages[cgDacota3D.screenMode]))
				{
					// On confirmation the stored order becomes one-based (cell 0 gives 1), and the
					// UI moves on to screen 23.
					cgDacota3D.scenarioOrder = selectOrderScenario+1;
					cgDacota3D.screenMode = 23;
				}
			break;
			case 30:
			GUI.TextArea(new Rect(uiLeft+uiLeft*0.5f,uiTop+uiTop*2.5f,uiWidth-uiLeft,uiHeight-uiTop*3), ""+textString[cgDacota3D.screenMode]);
            // The button on screen 30 appears only once cgDacota3D.current_time exceeds 1.
            if(cgDacota3D.current_time > 1) 
						GUI.Button(new Rect(uiCWidth - uiWidth*0.37f, uiTop + uiHeight*0.9f - 30  , uiWidth*0.74f,60), (string)messages[cgDacota3D.screenMode]);
			break;
		
            default:
		
			GUI.TextArea(new Rect(uiLeft+uiLeft*0.5f,uiTop+uiTop*2.5f,uiWidth-uiLeft,uiHeight-uiTop*3), ""+textString[cgDacota3D.screenMode]);
			GUI.Button(new Rect(uiCWidth - uiWidth*0.35f,uiTop + uiHeight*0.9f - 30  , uiWidth*0.7f,60), (string)messages[cgDacota3D.screenMode]);
			break;
		}

	}
	
	public void  ReadScreenFile()
	{
		string filePath = Path.Combine (Application.dataPath, "./Plugins/zTextScreen.txt");
		
		uiMessage.text = "Read: " + filePath;
		
		// StreamReader throws if the file under Application.dataPath/Plugins is absent.
		StreamReader file	= new StreamReader(filePath);
		nb_line 			= 0;
		
		textString[1] = "";			
		int action = 0;
        int num = 0;
        // The first line is read here and never examined, because the loop reads again before
        // parsing.
        line = file.ReadLine();
		while(line != null)
		{
			line = file.ReadLine();
			if(line != null) 
            { 
                nb_line ++;
                // After SCREEN the next line selects an entry and clears its title and text. After
                // TITRE the next line is the title, and after MESSAGE_BT the next line is the
                // button caption. After TEXTE, lines are appended with newlines until END.
                if(action	== 1)
                {
                    // Convert.ToUInt16 throws on non-numeric or out-of-range text. num stays in
                    // force for the following blocks until the next SCREEN.
                    num		= Convert.ToUInt16(line);
                    titleStrings[num]	= "";
                    textString[num]		= "";
                    action	= 0;
                }
                    
                if(action	== 2)
                    {
                        titleStrings[num]	= line;
                        action	= 0;
                    }
                if(action	== 3)
                {
                    if(line == "END")
                        action = 0;
                    else
                        textString[num]		= textString[num] + line + "\n";
                }
                    
                
                if(action == 4)
                {
                    messages[num]		= line;
                    action	= 0;
                }
                    
                
                // Keywords are checked after the data step. As a result, a keyword line inside a
                // TEXTE block is appended to the text and then switches the action.
                if(line == "END")
                        action = 0;
                        
                if(line == "SCREEN")
                        action = 1;
                        
                if(line == "TITRE")
                        action = 2;
                        
                if(line == "TEXTE")
                        action = 3;   
                     
                if(line == "MESSAGE_BT")
                        action = 4;                                      
 
                
                

            
            }
		}
		file.Close();
	}
}
