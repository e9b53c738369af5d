/*
 * Drives a two-panel main menu built from GUITextures: a main panel and a sub panel one screen
 * width to its right, which slide left to show either the level buttons or the credits and slide
 * back again on Back. Update runs a state machine on currentScreen. Clicks are hit-tested with
 * CheckInRect only in the still states, while the scrolling states call ScrollForwards or
 * ScrollBack each frame until they snap every element to its end position and switch state. All
 * placement is in pixels measured from the screen centre, shifted horizontally by the shared
 * scrolledAmount.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {
		
	
	/// <summary>
	/// Background of the main panel; Start sizes it to the screen with its lower-left corner at
	/// minus half the width and height, so in centre-relative pixels it covers the whole screen.
	/// </summary>
	public GUITexture menuTexture;
	/// <summary>
	/// Background of the second panel, kept exactly one screen width right of menuTexture; its
	/// current inset x is the value both scroll methods test to decide when a slide ends.
	/// </summary>
	public GUITexture subMenuTexture;
	
	public GUITexture levelSelectButton;
	/// <summary>
	/// Each ScreenPercentage pair is a fraction of Screen.width and Screen.height giving the
	/// element's lower-left corner measured from the screen centre, so negative values reach left
	/// of or below centre; e.g. x = -0.1 on an 800-pixel-wide screen gives -80. Each Size pair is a
	/// width and height in pixels.
	/// </summary>
	public Vector2 levelSelectButtonScreenPercentage;
	public Vector2 levelSelectButtonSize;
	
	/// <summary>
	/// Lives on the sub panel: after a forward slide it sits at its configured position shifted
	/// left by one screen width, and it is only checked in the levels and credits states.
	/// </summary>
	public GUITexture backButton;
	public Vector2 backButtonScreenPercentage;
	public Vector2 backButtonSize;
	
	
	public GUITexture newGameButton;
	public Vector2 newGameButtonScreenPercentage;
	public Vector2 newGameButtonSize;
	
	public GUITexture creditsButton;
	public Vector2 creditsButtonScreenPercentage;
	public Vector2 creditsButtonSize;
	
	/// <summary>
	/// Start resets this to main, whatever value is set in the editor.
	/// </summary>
	public screens currentScreen = screens.main;
	
	/// <summary>
	/// Speed in pixels per second that each slide starts at and eases back toward; positive moves
	/// content left, and ScrollBack starts from its negation.
	/// </summary>
	public float scrollSpeedBase;
	/// <summary>
	/// Current signed slide speed; it is changed by scrollEase on every frame of a slide.
	/// </summary>
	float scrollSpeed = 0;
	
	/// <summary>
	/// Added to or taken from scrollSpeed once per frame, not scaled by Time.deltaTime.
	/// </summary>
	public float scrollEase;
	
	/// <summary>
	/// Horizontal pixel offset shared by every element: 0 while the main panel shows, -Screen.width
	/// once a forward slide has finished.
	/// </summary>
	float scrolledAmount = 0;
	
	/// <summary>
	/// Level buttons use only the y of their Size field; width is derived from height by a fixed
	/// ratio, e.g. a height of 100 gives a width of about 169.8.
	/// </summary>
	public GUITexture level01Button;
	public Vector2 level01ButtonScreenPercentage;
	public Vector2 level01ButtonSize;
	
	public GUITexture level02Button;
	public Vector2 level02ButtonScreenPercentage;
	public Vector2 level02ButtonSize;
	
	public GUITexture level03Button;
	public Vector2 level03ButtonScreenPercentage;
	public Vector2 level03ButtonSize;
	
	public GUITexture level04Button;
	public Vector2 level04ButtonScreenPercentage;
	public Vector2 level04ButtonSize;
	
	
	/// <summary>
	/// Credit entries share the sub panel area with the level buttons; the enabled flags set on
	/// each main-screen click decide which group is drawn.
	/// </summary>
	public GUITexture creditsTitle;
	public Vector2 creditsTitleScreenPercentage;
	public Vector2 creditsTitleSize;
	
	public GUITexture creditsAlex;
	public Vector2 creditsAlexScreenPercentage;
	public Vector2 creditsAlexSize;
	
	public GUITexture creditsBec;
	public Vector2 creditsBecScreenPercentage;
	public Vector2 creditsBecSize;
	
	public GUITexture creditsBecky;
	public Vector2 creditsBeckyScreenPercentage;
	public Vector2 creditsBeckySize;
	
	public GUITexture creditsElliot;
	public Vector2 creditsElliotScreenPercentage;
	public Vector2 creditsElliotSize;
	
	public GUITexture creditsSean;
	public Vector2 creditsSeanScreenPercentage;
	public Vector2 creditsSeanSize;
	
	/// <summary>
	/// Lays out every element for the main state with zero scroll offset. It does not touch enabled
	/// flags, so level and credit elements keep their editor visibility until the first slide
	/// starts.
	/// </summary>
	void Start () {
		currentScreen = screens.main;
		
		menuTexture.pixelInset = new Rect(-Screen.width/2.0f, -Screen.height/2.0f, Screen.width, Screen.height);
		// The sub panel starts one full screen width to the right, just off screen.
		subMenuTexture.pixelInset = new Rect(Screen.width/2.0f, -Screen.height/2.0f, Screen.width, Screen.height);
		
		levelSelectButton.pixelInset = new Rect(Screen.width * levelSelectButtonScreenPercentage.x, Screen.height * levelSelectButtonScreenPercentage.y, levelSelectButtonSize.x, levelSelectButtonSize.y);
		backButton.pixelInset = new Rect(Screen.width * backButtonScreenPercentage.x, Screen.height * backButtonScreenPercentage.y, backButtonSize.x, backButtonSize.y);
		newGameButton.pixelInset = new Rect(Screen.width * newGameButtonScreenPercentage.x, Screen.height * newGameButtonScreenPercentage.y, newGameButtonSize.x, newGameButtonSize.y);
		creditsButton.pixelInset = new Rect(Screen.width * creditsButtonScreenPercentage.x, Screen.height * creditsButtonScreenPercentage.y, creditsButtonSize.x, creditsButtonSize.y);
		level01Button.pixelInset = new Rect(Screen.width * level01ButtonScreenPercentage.x, Screen.height * level01ButtonScreenPercentage.y, level01ButtonSize.y*1.6976744f, level01ButtonSize.y);
		level02Button.pixelInset = new Rect(Screen.width * level02ButtonScreenPercentage.x, Screen.height * level02ButtonScreenPercentage.y, level02ButtonSize.y*1.6976744f, level02ButtonSize.y);
		level03Button.pixelInset = new Rect(Screen.width * level03ButtonScreenPercentage.x, Screen.height * level03ButtonScreenPercentage.y, level03ButtonSize.y*1.6976744f, level03ButtonSize.y);
		level04Button.pixelInset = new Rect(Screen.width * level04ButtonScreenPercentage.x, Screen.height * level04ButtonScreenPercentage.y, level04ButtonSize.y*1.6976744f, level04ButtonSize.y);
		creditsTitle.pixelInset = new Rect(Screen.width * creditsTitleScreenPercentage.x, Screen.height * creditsTitleScreenPercentage.y, creditsTitleSize.x, creditsTitleSize.y);
		creditsAlex.pixelInset = new Rect(Screen.width * creditsAlexScreenPercentage.x, Screen.height * creditsAlexScreenPercentage.y, creditsAlexSize.x, creditsAlexSize.y);
		creditsBec.pixelInset = new Rect(Screen.width * creditsBecScreenPercentage.x, Screen.height * creditsBecScreenPercentage.y, creditsBecSize.x, creditsBecSize.y);
		creditsBecky.pixelInset = new Rect(Screen.width * creditsBeckyScreenPercentage.x, Screen.height * creditsBeckyScreenPercentage.y, creditsBeckySize.x, creditsBeckySize.y);
		creditsElliot.pixelInset = new Rect(Screen.width * creditsElliotScreenPercentage.x, Screen.height * creditsElliotScreenPercentage.y, creditsElliotSize.x, creditsElliotSize.y);
		creditsSean.pixelInset = new Rect(Screen.width * creditsSeanScreenPercentage.x, Screen.height * creditsSeanScreenPercentage.y, creditsSeanSize.x, creditsSeanSize.y);
	}
	
	void Update () {
		// Only the main, levels and credits states read the mouse; while a slide runs, clicks are
		// ignored.
		if(currentScreen == screens.main)
		{
			// GetMouseButtonDown is true only on the frame the left button goes down, so holding
			// it triggers once.
			if(Input.GetMouseButtonDown(0))
			{
				// Buttons are tested in order and the first hit wins, so where rects overlap level
				// select beats new game, which beats credits.
				if(CheckInRect(Input.mousePosition, levelSelectButton.pixelInset))
				{
					// Offset and speed must be reset here, because ScrollForwards moves from
					// wherever scrolledAmount and scrollSpeed currently are.
					currentScreen = screens.scrollingToLevels;
					scrolledAmount = 0;
					scrollSpeed = scrollSpeedBase;
					
					// Both groups sit on the same sub panel, so one is shown and the other hidden
					// before the slide begins.
					level01Button.enabled = true;
					level02Button.enabled = true;
					level03Button.enabled = true;
					level04Button.enabled = true;
					
					creditsAlex.enabled = false;
					creditsBec.enabled = false;
					creditsBecky.enabled = false;
					creditsElliot.enabled = false;
					creditsSean.enabled = false;
					creditsTitle.enabled = false;
				}
				else if(CheckInRect(Input.mousePosition, newGameButton.pixelInset))
				{
					// Loads the scene named level1 at once, with no slide.
					Application.LoadLevel("level1");
					
				}
				else if(CheckInRect(Input.mousePosition, creditsButton.pixelInset))
				{
					currentScreen = screens.scrollingToCredits;
					scrolledAmount = 0;
					scrollSpeed = scrollSpeedBase;
					
					level01Button.enabled = false;
					level02Button.enabled = false;
					level03Button.enabled = false;
					level04Button.enabled = false;
					
					creditsAlex.enabled = true;
					creditsBec.enabled = true;
					creditsBecky.enabled = true;
					creditsElliot.enabled = true;
					creditsSean.enabled = true;
					creditsTitle.enabled = true;
				}
			}
		}
		else if(currentScreen == screens.scrollingToLevels || currentScreen == screens.scrollingToCredits)
		{
			// Both forward slides share one routine; it picks the end state from currentScreen
			// when the slide finishes.
			ScrollForwards();
		}
		else if(currentScreen == screens.levels)
		{
			if(Input.GetMouseButtonDown(0))
			{
				// Level buttons are tested before back; credit elements are never hit-tested here.
				if(CheckInRect(Input.mousePosition, level01Button.pixelInset))
				{
					Application.LoadLevel("level1");
				}
				else if(CheckInRect(Input.mousePosition, level02Button.pixelInset))
				{
					Application.LoadLevel("level2");
				}
				else if(CheckInRect(Input.mousePosition, level03Button.pixelInset))
				{
					Application.LoadLevel("level3");
				}
				else if(CheckInRect(Input.mousePosition, level04Button.pixelInset))
				{
					Application.LoadLevel("level4");
				}
				else if(CheckInRect(Input.mousePosition, backButton.pixelInset))
				{
					// The slide back starts from offset -Screen.width, where the forward snap left
					// everything, with a negative speed so scrolledAmount grows and content moves
					// right.
					currentScreen = screens.scrollingBack;
					scrolledAmount = -Screen.width;
					scrollSpeed = -scrollSpeedBase;
				}
			}
		}
		else if(currentScreen == screens.scrollingBack)
		{
			ScrollBack();
		}
		else if(currentScreen == screens.credits)
		{
			// In credits only the back button responds.
			if(Input.GetMouseButtonDown(0))
			{
				if(CheckInRect(Input.mousePosition, backButton.pixelInset))
				{
					currentScreen = screens.scrollingBack;
					scrolledAmount = -Screen.width;
					scrollSpeed = -scrollSpeedBase;
				}
			}
		}
	}
	
	/// <summary>
	/// One frame of the leftward slide. It predicts the sub panel's next x from its current inset
	/// and the speed before this frame's easing; while that stays above -Screen.width/2 it adjusts
	/// the speed and moves every element by the new step, otherwise it snaps to the end layout and
	/// changes state.
	/// </summary>
	void ScrollForwards()
	{
		if(subMenuTexture.pixelInset.x -  scrollSpeed*Time.deltaTime > -Screen.width/2.0f)
		{
			// Accelerate over the first three quarters of the travel, from Screen.width/2 down to
			// -Screen.width/4. Example with width 800: the sub panel starts at x = 400, speeds up
			// while its next x would stay above -200, then eases off over the last 200 pixels.
			if(subMenuTexture.pixelInset.x -  scrollSpeed*Time.deltaTime > -Screen.width/4.0f)
			{
				scrollSpeed += scrollEase;
			}
			else
			{
				// Decelerate toward scrollSpeedBase; once the speed is no longer above it, it is
				// reset to scrollSpeedBase so the slide keeps moving to the end.
				if(scrollSpeed > scrollSpeedBase)
				{
					scrollSpeed -= scrollEase;
				}
				else
				{
					scrollSpeed = scrollSpeedBase;
				}
			}
			// Positive speed lowers scrolledAmount, moving everything left by speed times frame
			// time.
			scrolledAmount -= scrollSpeed*Time.deltaTime;
			
			// Every element is rebuilt from its Start position plus the shared offset, so
			// positions do not drift; a new element has to be added here and in Start, in the snap
			// branch below and in both branches of ScrollBack.
			levelSelectButton.pixelInset = new Rect(Screen.width * levelSelectButtonScreenPercentage.x + scrolledAmount, Screen.height * levelSelectButtonScreenPercentage.y, levelSelectButtonSize.x, levelSelectButtonSize.y);
			backButton.pixelInset = new Rect(Screen.width * backButtonScreenPercentage.x + scrolledAmount, Screen.height * backButtonScreenPercentage.y, backButtonSize.x, backButtonSize.y);
			newGameButton.pixelInset = new Rect(Screen.width * newGameButtonScreenPercentage.x + scrolledAmount, Screen.height * newGameButtonScreenPercentage.y, newGameButtonSize.x, newGameButtonSize.y);
			creditsButton.pixelInset = new Rect(Screen.width * creditsButtonScreenPercentage.x + scrolledAmount, Screen.height * creditsButtonScreenPercentage.y, creditsButtonSize.x, creditsButtonSize.y);
			menuTexture.pixelInset = new Rect(-Screen.width/2.0f + scrolledAmount, -Screen.height/2.0f, Screen.width, Screen.height);
			subMenuTexture.pixelInset = new Rect(Screen.width/2.0f + scrolledAmount, -Screen.height/2.0f, Screen.width, Screen.height);
			
			level01Button.pixelInset = new Rect(Screen.width * level01ButtonScreenPercentage.x + scrolledAmount, Screen.height * level01ButtonScreenPercentage.y, level01ButtonSize.y*1.6976744f, level01ButtonSize.y);
			level02Button.pixelInset = new Rect(Screen.width * level02ButtonScreenPercentage.x + scrolledAmount, Screen.height * level02ButtonScreenPercentage.y, level02ButtonSize.y*1.6976744f, level02ButtonSize.y);
			level03Button.pixelInset = new Rect(Screen.width * level03ButtonScreenPercentage.x + scrolledAmount, Screen.height * level03ButtonScreenPercentage.y, level03ButtonSize.y*1.6976744f, level03ButtonSize.y);
			level04Button.pixelInset = new Rect(Screen.width * level04ButtonScreenPercentage.x + scrolledAmount, Screen.height * level04ButtonScreenPercentage.y, level04ButtonSize.y*1.6976744f, level04ButtonSize.y);
			creditsTitle.pixelInset = new Rect(Screen.width * creditsTitleScreenPercentage.x + scrolledAmount, Screen.height * creditsTitleScreenPercentage.y, creditsTitleSize.x, creditsTitleSize.y);
			creditsAlex.pixelInset = new Rect(Screen.width * creditsAlexScreenPercentage.x + scrolledAmount, Screen.height * creditsAlexScreenPercentage.y, creditsAlexSize.x, creditsAlexSize.y);
			creditsBec.pixelInset = new Rect(Screen.width * creditsBecScreenPercentage.x + scrolledAmount, Screen.height * creditsBecScreenPercentage.y, creditsBecSize.x, creditsBecSize.y);
			creditsBecky.pixelInset = new Rect(Screen.width * creditsBeckyScreenPercentage.x + scrolledAmount, Screen.height * creditsBeckyScreenPercentage.y, creditsBeckySize.x, creditsBeckySize.y);
			creditsElliot.pixelInset = new Rect(Screen.width * creditsElliotScreenPercentage.x + scrolledAmount, Screen.height * creditsElliotScreenPercentage.y, creditsElliotSize.x, creditsElliotSize.y);
			creditsSean.pixelInset = new Rect(Screen.width * creditsSeanScreenPercentage.x + scrolledAmount, Screen.height * creditsSeanScreenPercentage.y, creditsSeanSize.x, creditsSeanSize.y);
			
		}
		else
		{
			// End of the slide: the offset is set to exactly one screen width left, so rects match
			// what the levels and credits click checks and the back slide expect.
			scrolledAmount = -Screen.width;
			
			// The main panel ends fully off screen at -3/2 of the width, and the sub panel now
			// covers the screen.
			menuTexture.pixelInset = new Rect(-Screen.width*(3.0f/2.0f), -Screen.height/2.0f, Screen.width, Screen.height);
			subMenuTexture.pixelInset = new Rect(-Screen.width/2.0f, -Screen.height/2.0f, Screen.width, Screen.height);
			
			levelSelectButton.pixelInset = new Rect(Screen.width * levelSelectButtonScreenPercentage.x + scrolledAmount, Screen.height * levelSelectButtonScreenPercentage.y, levelSelectButtonSize.x, levelSelectButtonSize.y);
			backButton.pixelInset = new Rect(Screen.width * backButtonScreenPercentage.x + scrolledAmount, Screen.height * backButtonScreenPercentage.y, backButtonSize.x, backButtonSize.y);
			newGameButton.pixelInset = new Rect(Screen.width * newGameButtonScreenPercentage.x + scrolledAmount, Screen.height * newGameButtonScreenPercentage.y, newGameButtonSize.x, newGameButtonSize.y);
			creditsButton.pixelInset = new Rect(Screen.width * creditsButtonScreenPercentage.x + scrolledAmount, Screen.height * creditsButtonScreenPercentage.y, creditsButtonSize.x, creditsButtonSize.y);
			level01Button.pixelInset = new Rect(Screen.width * level01ButtonScreenPercentage.x + scrolledAmount, Screen.height * level01ButtonScreenPercentage.y, level01ButtonSize.y*1.6976744f, level01ButtonSize.y);
			level02Button.pixelInset = new Rect(Screen.width * level02ButtonScreenPercentage.x + scrolledAmount, Screen.height * level02ButtonScreenPercentage.y, level02ButtonSize.y*1.6976744f, level02ButtonSize.y);
			level03Button.pixelInset = new Rect(Screen.width * level03ButtonScreenPercentage.x + scrolledAmount, Screen.height * level03ButtonScreenPercentage.y, level03ButtonSize.y*1.6976744f, level03ButtonSize.y);
			level04Button.pixelInset = new Rect(Screen.width * level04ButtonScreenPercentage.x + scrolledAmount, Screen.height * level04ButtonScreenPercentage.y, level04ButtonSize.y*1.6976744f, level04ButtonSize.y);
			creditsTitle.pixelInset = new Rect(Screen.width * creditsTitleScreenPercentage.x + scrolledAmount, Screen.height * creditsTitleScreenPercentage.y, creditsTitleSize.x, creditsTitleSize.y);
			creditsAlex.pixelInset = new Rect(Screen.width * creditsAlexScreenPercentage.x + scrolledAmount, Screen.height * creditsAlexScreenPercentage.y, creditsAlexSize.x, creditsAlexSize.y);
			creditsBec.pixelInset = new Rect(Screen.width * creditsBecScreenPercentage.x + scrolledAmount, Screen.height * creditsBecScreenPercentage.y, creditsBecSize.x, creditsBecSize.y);
			creditsBecky.pixelInset = new Rect(Screen.width * creditsBeckyScreenPercentage.x + scrolledAmount, Screen.height * creditsBeckyScreenPercentage.y, creditsBeckySize.x, creditsBeckySize.y);
			creditsElliot.pixelInset = new Rect(Screen.width * creditsElliotScreenPercentage.x + scrolledAmount, Screen.height * creditsElliotScreenPercentage.y, creditsElliotSize.x, creditsElliotSize.y);
			creditsSean.pixelInset = new Rect(Screen.width * creditsSeanScreenPercentage.x + scrolledAmount, Screen.height * creditsSeanScreenPercentage.y, creditsSeanSize.x, creditsSeanSize.y);
			
			// Any state other than scrollingToLevels is treated as the credits slide.
			if(currentScreen == screens.scrollingToLevels)
			{
				currentScreen = screens.levels;
			}
			else
			{
				currentScreen = screens.credits;
			}
		}
	}
	
	/// <summary>
	/// Mirror of ScrollForwards for the slide back: scrollSpeed is negative, so subtracting speed
	/// times frame time raises scrolledAmount. The slide continues while the predicted sub-panel x
	/// stays at or below Screen.width/2, then everything snaps back to the Start layout.
	/// </summary>
	void ScrollBack()
	{
		if(subMenuTexture.pixelInset.x -  scrollSpeed*Time.deltaTime <= Screen.width/2.0f)
		{
			// While the predicted x is under Screen.width/4 the speed is made more negative each
			// frame, quickening the rightward motion; e.g. with width 800 this covers the sub
			// panel moving from -400 up to 200.
			if(subMenuTexture.pixelInset.x -  scrollSpeed*Time.deltaTime < +Screen.width/4.0f)
			{
				scrollSpeed -= scrollEase;
			}
			else
			{
				// Beyond that mark scrollSpeed is raised by scrollEase each frame, which slows the
				// rightward motion for as long as the value stays negative.
				if(scrollSpeed < scrollSpeedBase)
				{
					scrollSpeed += scrollEase;
				}
				else
				{
					scrollSpeed = -scrollSpeedBase;
				}
			}
			scrolledAmount -= scrollSpeed*Time.deltaTime;
			
			// Same rebuild as in ScrollForwards: Start position plus the shared offset for every
			// element.
			levelSelectButton.pixelInset = new Rect(Screen.width * levelSelectButtonScreenPercentage.x + scrolledAmount, Screen.height * levelSelectButtonScreenPercentage.y, levelSelectButtonSize.x, levelSelectButtonSize.y);
			backButton.pixelInset = new Rect(Screen.width * backButtonScreenPercentage.x + scrolledAmount, Screen.height * backButtonScreenPercentage.y, backButtonSize.x, backButtonSize.y);
			newGameButton.pixelInset = new Rect(Screen.width * newGameButtonScreenPercentage.x + scrolledAmount, Screen.height * newGameButtonScreenPercentage.y, newGameButtonSize.x, newGameButtonSize.y);
			creditsButton.pixelInset = new Rect(Screen.width * creditsButtonScreenPercentage.x + scrolledAmount, Screen.height * creditsButtonScreenPercentage.y, creditsButtonSize.x, creditsButtonSize.y);
			menuTexture.pixelInset = new Rect(-Screen.width/2.0f + scrolledAmount, -Screen.height/2.0f, Screen.width, Screen.height);
			subMenuTexture.pixelInset = new Rect(Screen.width/2.0f + scrolledAmount, -Screen.height/2.0f, Screen.width, Screen.height);
			
			level01Button.pixelInset = new Rect(Screen.width * level01ButtonScreenPercentage.x + scrolledAmount, Screen.height * level01ButtonScreenPercentage.y, level01ButtonSize.y*1.6976744f, level01ButtonSize.y);
			level02Button.pixelInset = new Rect(Screen.width * level02ButtonScreenPercentage.x + scrolledAmount, Screen.height * level02ButtonScreenPercentage.y, level02ButtonSize.y*1.6976744f, level02ButtonSize.y);
			level03Button.pixelInset = new Rect(Screen.width * level03ButtonScreenPercentage.x + scrolledAmount, Screen.height * level03ButtonScreenPercentage.y, level03ButtonSize.y*1.6976744f, level03ButtonSize.y);
			level04Button.pixelInset = new Rect(Screen.width * level04ButtonScreenPercentage.x + scrolledAmount, Screen.height * level04ButtonScreenPercentage.y, level04ButtonSize.y*1.6976744f, level04ButtonSize.y);
			

			creditsTitle.pixelInset = new Rect(Screen.width * creditsTitleScreenPercentage.x + scrolledAmount, Screen.height * creditsTitleScreenPercentage.y, creditsTitleSize.x, creditsTitleSize.y);
			creditsAlex.pixelInset = new Rect(Screen.width * creditsAlexScreenPercentage.x + scrolledAmount, Screen.height * creditsAlexScreenPercentage.y, creditsAlexSize.x, creditsAlexSize.y);
			creditsBec.pixelInset = new Rect(Screen.width * creditsBecScreenPercentage.x + scrolledAmount, Screen.height * creditsBecScreenPercentage.y, creditsBecSize.x, creditsBecSize.y);
			creditsBecky.pixelInset = new Rect(Screen.width * creditsBeckyScreenPercentage.x + scrolledAmount, Screen.height * creditsBeckyScreenPercentage.y, creditsBeckySize.x, creditsBeckySize.y);
			creditsElliot.pixelInset = new Rect(Screen.width * creditsElliotScreenPercentage.x + scrolledAmount, Screen.height * creditsElliotScreenPercentage.y, creditsElliotSize.x, creditsElliotSize.y);
			creditsSean.pixelInset = new Rect(Screen.width * creditsSeanScreenPercentage.x + scrolledAmount, Screen.height * creditsSeanScreenPercentage.y, creditsSeanSize.x, creditsSeanSize.y);
		}
		else
		{
			// Back on the main screen; scrolledAmount is left as it is, because every forward
			// slide resets it to 0 first.
			currentScreen = screens.main;
			
			// Restores the exact Start layout with no offset, so the main buttons are hit-tested
			// at their configured places.
			menuTexture.pixelInset = new Rect(-Screen.width/2.0f, -Screen.height/2.0f, Screen.width, Screen.height);
			subMenuTexture.pixelInset = new Rect(Screen.width/2.0f, -Screen.height/2.0f, Screen.width, Screen.height);
			
			levelSelectButton.pixelInset = new Rect(Screen.width * levelSelectButtonScreenPercentage.x, Screen.height * levelSelectButtonScreenPercentage.y, levelSelectButtonSize.x, levelSelectButtonSize.y);
			backButton.pixelInset = new Rect(Screen.width * backButtonScreenPercentage.x, Screen.height * backButtonScreenPercentage.y, backButtonSize.x, backButtonSize.y);
			newGameButton.pixelInset = new Rect(Screen.width * newGameButtonScreenPercentage.x, Screen.height * newGameButtonScreenPercentage.y, newGameButtonSize.x, newGameButtonSize.y);
			creditsButton.pixelInset = new Rect(Screen.width * creditsButtonScreenPercentage.x, Screen.height * creditsButtonScreenPercentage.y, creditsButtonSize.x, creditsButtonSize.y);
			
			level01Button.pixelInset = new Rect(Screen.width * level01ButtonScreenPercentage.x, Screen.height * level01ButtonScreenPercentage.y, level01ButtonSize.y*1.6976744f, level01ButtonSize.y);
			level02Button.pixelInset = new Rect(Screen.width * level02ButtonScreenPercentage.x, Screen.height * level02ButtonScreenPercentage.y, level02ButtonSize.y*1.6976744f, level02ButtonSize.y);
			level03Button.pixelInset = new Rect(Screen.width * level03ButtonScreenPercentage.x, Screen.height * level03ButtonScreenPercentage.y, level03ButtonSize.y*1.6976744f, level03ButtonSize.y);
			level04Button.pixelInset = new Rect(Screen.width * level04ButtonScreenPercentage.x, Screen.height * level04ButtonScreenPercentage.y, level04ButtonSize.y*1.6976744f, level04ButtonSize.y);
			
			creditsTitle.pixelInset = new Rect(Screen.width * creditsTitleScreenPercentage.x, Screen.height * creditsTitleScreenPercentage.y, creditsTitleSize.x, creditsTitleSize.y);
			creditsAlex.pixelInset = new Rect(Screen.width * creditsAlexScreenPercentage.x, Screen.height * creditsAlexScreenPercentage.y, creditsAlexSize.x, creditsAlexSize.y);
			creditsBec.pixelInset = new Rect(Screen.width * creditsBecScreenPercentage.x, Screen.height * creditsBecScreenPercentage.y, creditsBecSize.x, creditsBecSize.y);
			creditsBecky.pixelInset = new Rect(Screen.width * creditsBeckyScreenPercentage.x, Screen.height * creditsBeckyScreenPercentage.y, creditsBeckySize.x, creditsBeckySize.y);
			creditsElliot.pixelInset = new Rect(Screen.width * creditsElliotScreenPercentage.x, Screen.height * creditsElliotScreenPercentage.y, creditsElliotSize.x, creditsElliotSize.y);
			creditsSean.pixelInset = new Rect(Screen.width * creditsSeanScreenPercentage.x, Screen.height * creditsSeanScreenPercentage.y, creditsSeanSize.x, creditsSeanSize.y);
			
			
			
		}
	}
	
	/// <summary>
	/// Hit test of a pixel mouse position against a rect in centre-relative pixels; the z of
	/// Input.mousePosition is dropped by the implicit Vector3 to Vector2 conversion. The point is
	/// shifted by half the screen so the centre becomes the origin, then compared with strict
	/// inequalities, so a point on an edge counts as outside. Example: on an 800x600 screen, mouse
	/// (430, 310) becomes (30, 10), which is inside a rect at (-50, -20) sized 100x40.
	/// </summary>
	bool CheckInRect(Vector2 v2, Rect R)
	{
		v2.x = v2.x - Screen.width/2.0f;
		v2.y = v2.y - Screen.height/2.0f;
		
		if(v2.x > R.x && v2.x < (R.x + R.width) && v2.y > R.y && v2.y < (R.y + R.height) )
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Menu states: main, levels and credits wait for clicks; scrollingToLevels and
	/// scrollingToCredits slide left and end in levels or credits; scrollingBack slides right and
	/// ends in main.
	/// </summary>
	public enum screens {main, levels, scrollingToLevels, credits, scrollingBack, scrollingToCredits};
}
