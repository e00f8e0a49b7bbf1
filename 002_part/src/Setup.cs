/*
 * Registers input bindings with cInput at start: an escape key, a screenshot key, and for each of
 * four players nine named keys plus horizontal and vertical axes built from them. Only player 1
 * gets real keys; players 2 to 4 are bound to Keys.None. Each frame while Kami.Inst.Paused is
 * false, releasing esc sends Menu to the camera and shows the cursor.
 */
using UnityEngine;

public class Setup : MonoBehaviour {
	private bool toggleTxt=false, menu = false;
	
	void Start () {
		//sets up the inputmanager//
		// esc button
	    cInput.SetKey("esc", Keys.Escape, Keys.Escape);
		cInput.SetKey("Screenshot", Keys.F1);
	
	
		//player 1
		cInput.SetKey("Left1", "LeftArrow");
		cInput.SetKey("Right1", Keys.RightArrow);
		cInput.SetKey("Up1", Keys.UpArrow);
		cInput.SetKey("Down1", Keys.DownArrow);
		cInput.SetKey("Jump1", "Z");
		cInput.SetKey("Use1", "X");
		cInput.SetKey("Next1", "A");
		cInput.SetKey("Previous1", "S");
		cInput.SetKey("Drop1", "D");

		// Each axis pairs two key names set just above; names carry the player number 1 to 4 as a
		// suffix.
		cInput.SetAxis("horz1", "Left1", "Right1");
		cInput.SetAxis("vert1", "Up1", "Down1");
		
		//player 2
		cInput.SetKey("Left2", Keys.None);
		cInput.SetKey("Right2", Keys.None);
		cInput.SetKey("Up2", Keys.None);
		cInput.SetKey("Down2", Keys.None);
		cInput.SetKey("Jump2", Keys.None);
		cInput.SetKey("Use2", Keys.None);
		cInput.SetKey("Next2", Keys.None);
		cInput.SetKey("Previous2", Keys.None);
		cInput.SetKey("Drop2", Keys.None);

		cInput.SetAxis("horz2", "Left2", "Right2");
		cInput.SetAxis("vert2", "Up2", "Down2");
		
		//player 3
		cInput.SetKey("Left3", Keys.None);
		cInput.SetKey("Right3", Keys.None);
		cInput.SetKey("Up3", Keys.None);
		cInput.SetKey("Down3", Keys.None);
		cInput.SetKey("Jump3", Keys.None);
		cInput.SetKey("Use3", Keys.None);
		cInput.SetKey("Next3", Keys.None);
		cInput.SetKey("Previous3", Keys.None);
		cInput.SetKey("Drop3", Keys.None);
		
		cInput.SetAxis("horz3", "Left3", "Right3");
		cInput.SetAxis("vert3", "Up3", "Down3");
		
		//player 4
		cInput.SetKey("Left4", Keys.None);
		cInput.SetKey("Right4", Keys.None);
		cInput.SetKey("Up4", Keys.None);
		cInput.SetKey("Down4", Keys.None);
		cInput.SetKey("Jump4", Keys.None);
		cInput.SetKey("Use4", Keys.None);
		cInput.SetKey("Next4", Keys.None);
		cInput.SetKey("Previous4", Keys.None);
		cInput.SetKey("Drop4", Keys.None);
		
		cInput.SetAxis("horz4", "Left4", "Right4");
		cInput.SetAxis("vert4", "Up4", "Down4");
		
		// With a 0.9 deadzone, smaller deflections count as no input.
		cInput.deadzone = 0.9F; //Using a controler with less than 90% deflection causes no motion
		cInput.sensitivity = 5000f; //Controller "snap" to absolute position must be 5000 pixels
		cInput.gravity = 5000f;
		
		// DeadKey is a named action bound to nothing.
		cInput.SetKey("DeadKey", Keys.None);  cInput.ForbidKey(Keys.Escape);
		
		
	}
	
	void Reset () {
	}

	void Update () {
        if(!Kami.Inst.Paused){ //not paused
        	// GetKeyUp reacts once on release, so holding esc sends Menu only once.
        	if (cInput.GetKeyUp("esc"))	{
        	    Kami.Inst.cam.SendMessage("Menu");
            	Screen.showCursor = true;
        	}
        }
    }

	

}
