/*
 * Runs the gameplay screen's overlay UI on the shared pumpkin display stage, and steps it through
 * the phases held in Globals.playStatus. Start builds the frame, the controls, the clock, the
 * measure line and the result form. Update then reacts to the current phase: 0 waits for start, 1
 * lets the slider set Globals.inputVal, 2 and above collapse the slider, and 3 lets the player
 * drag the measure line and moves the camera with it. doStop sets phase 4, freezes the clock and
 * runs displayEnd, which scores the run and shows the form. saveScore checks the form and uploads
 * it through Globals.GameStats with the saveDone and saveError callbacks. alphaBlende drives a
 * full-screen fade drawn in OnGUI, and once it reaches 1 the "Titel" level loads.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.tweener;
using pumpkin.events;

[System.Serializable]
public class GameplayUI : MonoBehaviour {
	public AudioClip theClickSnd;
	public AudioClip theDropSnd;
	public AudioClip theLoop;
	public Texture2D splashBlende;
	/// <summary>
	/// Starts just under 1, so OnGUI draws the overlay almost opaque without yet loading "Titel";
	/// fadeIn lowers it toward 0 and fadeOut raises it.
	/// </summary>
	private double alphaBlende = 0.999f;
	private bool fadeIn = true;
	private bool fadeOut;
	public Camera actionCam;
	public GameObject measurelinePt;
	private float endTime;
	/// <summary>
	/// The smaller of the width/768 and height/1024 ratios, so the 768x1024 layout fits both ways;
	/// for a 1536x1536 screen, scalex is 2 and scaley is 1.5, so 1.5 is used.
	/// </summary>
	private float MovieClipScale;
	private Stage stage;
	private bool doDrag;
	private bool doMeasureLineDrag;
	private MovieClip mcCornerLT;
	private MovieClip mcCornerRT;
	private MovieClip mcCornerLB;
	private MovieClip mcCornerRB;
	private MovieClip mcBorderT;
	private MovieClip mcBorderL;
	private MovieClip mcBorderR;
	private MovieClip mcBorderB;
	private MovieClip mcLogo;
	private MovieClip mcSchieber;
	private MovieClip mcKnob;
	private MovieClip mcButtonCancel;
	private MovieClip mcStartKnob;
	private MovieClip mcStopKnob;
	private MovieClip mcMeasureLine;
	private pumpkin.text.TextField mcMeasureLineValText;
	private MovieClip mcClock; 
	private pumpkin.text.TextField mcClockText;
	/// <summary>
	/// Started in doStart and stopped in doStop; Update reads it every frame before phase 4.
	/// </summary>
	private Clock myClock = new Clock();
  	private MovieClip mcResultContest;	
  	private pumpkin.text.TextField mcResultContestTF1;
  	private pumpkin.text.TextField mcResultContestTF2;
  	private pumpkin.text.TextField mcResultContestTF3;
  	private pumpkin.text.TextField mcResultContestTF4;
  	private pumpkin.text.TextField errorOutput;
  	private pumpkin.text.TextField mcResultContestInput1;
  	private pumpkin.text.TextField mcResultContestInput2;
  	private pumpkin.text.TextField mcResultContestInput3;
  	private pumpkin.text.TextField mcResultContestInput4;
  	private MovieClip mcResultCb1;
  	private MovieClip mcResultCb2;
  	private MovieClip mcResultCb3;
  	private MovieClip mcResultCb4;  
  	private MovieClip btnCancel;
  	private MovieClip btnSave;
  	private string prevTest = string.Empty;
  	private TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default;
    /// <summary>
    /// keyboard and activeInput are set together by the focus handlers; Update copies the keyboard
    /// text into activeInput only while both are non-null.
    /// </summary>
    private TouchScreenKeyboard keyboard;  	
    private string lastTxt;
    private pumpkin.text.TextField activeInput;
	/// <summary>
	/// Holds mcMeasureLine.y at the end of every phase-3 frame, so the next drag frame can shift
	/// the camera by how far the line moved since then.
	/// </summary>
	public float savedYML;
	
	/// <summary>
	/// Runs in order: it gets the stage, builds the clips and fetches their named children, then
	/// places them and wires their events. mcResultContest is only positioned here; displayEnd adds
	/// it to the stage later.
	/// </summary>
	public void Start () {
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		
		float scalex = Screen.width/768f;
		float scaley = Screen.height/1024f;
		if (scalex > scaley) {MovieClipScale = scaley;} else {MovieClipScale = scalex;}
		 
		mcCornerLT = new MovieClip("FlashRes/Rahmen.swf:mcCornerLT");
		mcCornerRT = new MovieClip("FlashRes/Rahmen.swf:mcCornerRT");
		mcCornerLB = new MovieClip("FlashRes/Rahmen.swf:mcCornerLB");
		mcCornerRB = new MovieClip("FlashRes/Rahmen.swf:mcCornerRB");
		mcBorderT = new MovieClip("FlashRes/Rahmen.swf:mcBorder");
		mcBorderL = new MovieClip("FlashRes/Rahmen.swf:mcBorder");
		mcBorderR = new MovieClip("FlashRes/Rahmen.swf:mcBorder");
		mcBorderB = new MovieClip("FlashRes/Rahmen.swf:mcBorder");
		mcLogo = new MovieClip("FlashRes/Rahmen.swf:mcLogo");
		mcSchieber = new MovieClip("FlashRes/GUI_Gameplay.swf:mcSchieber");
		mcKnob = mcSchieber.getChildByName("knob") as MovieClip;
		mcButtonCancel = new MovieClip("FlashRes/GUI_Gameplay.swf:mcButtonCancel");
		mcStartKnob = new MovieClip("FlashRes/GUI_Gameplay.swf:mcStartKnob");
		mcStopKnob = new MovieClip("FlashRes/GUI_Gameplay.swf:mcStopKnob");
		mcMeasureLine = new MovieClip("FlashRes/GUI_Gameplay.swf:mcMeasureLine");
		mcMeasureLineValText = mcMeasureLine.getChildByName("valText") as pumpkin.text.TextField;
		mcMeasureLineValText.text = "0.00";
		mcClock = new MovieClip("FlashRes/GUI_Gameplay.swf:mcClock");
		mcClockText = mcClock.getChildByName("textClock") as pumpkin.text.TextField;
		mcClockText.text = "00:00";
		mcResultContest = new MovieClip("FlashRes/GUI_Gameplay.swf:mcResultContest");
		mcResultContestTF1 = mcResultContest.getChildByName("textTime") as pumpkin.text.TextField;
		mcResultContestTF2 = mcResultContest.getChildByName("textAccuracy1") as pumpkin.text.TextField;
		mcResultContestTF3 = mcResultContest.getChildByName("textAccuracy2") as pumpkin.text.TextField;
		mcResultContestTF4 = mcResultContest.getChildByName("textScore") as pumpkin.text.TextField;
		mcResultContestInput1 = mcResultContest.getChildByName("inputName") as pumpkin.text.TextField;
		mcResultContestInput2 = mcResultContest.getChildByName("inputEmail") as pumpkin.text.TextField;
		mcResultContestInput3 = mcResultContest.getChildByName("inputPhone") as pumpkin.text.TextField;
		mcResultContestInput4 = mcResultContest.getChildByName("inputCountry") as pumpkin.text.TextField;
		errorOutput = mcResultContest.getChildByName("errorOutput") as pumpkin.text.TextField;
		errorOutput.text = string.Empty;
		mcResultContestInput1.text = Globals.userName;
		mcResultContestInput1.type = pumpkin.text.TextFieldType.INPUT;
		mcResultContestInput2.text = Globals.userMail;
		mcResultContestInput2.type = pumpkin.text.TextFieldType.INPUT;
		mcResultContestInput3.text = Globals.userPhone;
		mcResultContestInput3.type = pumpkin.text.TextFieldType.INPUT;
		mcResultContestInput4.text = Globals.userCountry;
		mcResultContestInput4.type = pumpkin.text.TextFieldType.INPUT;
		mcResultCb1 = mcResultContest.getChildByName("cb1") as MovieClip;
		mcResultCb2 = mcResultContest.getChildByName("cb2") as MovieClip;
		mcResultCb3 = mcResultContest.getChildByName("cb3") as MovieClip;
		mcResultCb4 = mcResultContest.getChildByName("cb4") as MovieClip;
		btnCancel = mcResultContest.getChildByName("btnCancel") as MovieClip;
    	btnSave = mcResultContest.getChildByName("btnSave") as MovieClip;
    	// Frame 1 is the normal look of each checkbox and button; saveScore switches a checkbox to
    	// frame 2 to flag an invalid field.
    	mcResultCb1.gotoAndStop(1);
    	mcResultCb2.gotoAndStop(1);
    	mcResultCb3.gotoAndStop(1);
    	mcResultCb4.gotoAndStop(1);
    	btnCancel.gotoAndStop(1);
    	btnSave.gotoAndStop(1);
		// A focus-in opens the touch keyboard for that field and a focus-out detaches it. Clicking
		// the checkbox next to a field calls the same focus-in handler with no event.
		mcResultContestInput1.addEventListener(FocusEvent.FOCUS_IN, e => onFocusIn1(e as FocusEvent));
		mcResultContestInput1.addEventListener(FocusEvent.FOCUS_OUT, e => onFocusOut(e as FocusEvent));
		mcResultCb1.addEventListener(MouseEvent.CLICK, e => doSetFocusTF1());
		mcResultContestInput2.addEventListener(FocusEvent.FOCUS_IN, e => onFocusIn2(e as FocusEvent));
		mcResultContestInput2.addEventListener(FocusEvent.FOCUS_OUT, e => onFocusOut(e as FocusEvent));
		mcResultCb2.addEventListener(MouseEvent.CLICK, e => doSetFocusTF2());
		mcResultContestInput3.addEventListener(FocusEvent.FOCUS_IN, e => onFocusIn3(e as FocusEvent));
		mcResultContestInput3.addEventListener(FocusEvent.FOCUS_OUT, e => onFocusOut(e as FocusEvent));
		mcResultCb3.addEventListener(MouseEvent.CLICK, e => doSetFocusTF3());
		mcResultContestInput4.addEventListener(FocusEvent.FOCUS_IN, e => onFocusIn4(e as FocusEvent));
		mcResultContestInput4.addEventListener(FocusEvent.FOCUS_OUT, e => onFocusOut(e as FocusEvent));
		mcResultCb4.addEventListener(MouseEvent.CLICK, e => doSetFocusTF4());
		Input.imeCompositionMode = IMECompositionMode.On;
		
		mcCornerLT.x = 0;
		mcCornerLT.y = 0;
		stage.addChild(mcCornerLT);
		// Screen.width/3 is integer division, so 1000 gives 333*2 = 666. The frame covers the left
		// two thirds of the screen, and the right third holds the controls at x =
		// Screen.width/3*2.5f (832.5 here).
		mcCornerRT.x = Screen.width/3*2 - mcCornerRT.width;
		mcCornerRT.y = 0;
		stage.addChild(mcCornerRT);
		mcCornerLB.x = 0;
		mcCornerLB.y = Screen.height - mcCornerLB.height;
		stage.addChild(mcCornerLB);
		mcCornerRB.x = Screen.width/3*2 - mcCornerRB.width;
		mcCornerRB.y = Screen.height - mcCornerRB.height;
		stage.addChild(mcCornerRB);
		
		mcBorderT.x = 0;
		mcBorderT.y = 0;
		// Stretches the border clip to the frame's width and squashes it to 5 px tall; the left
		// border below is the same turned on its side.
		mcBorderT.scaleX = Screen.width/3*2 / mcBorderT.width;
		mcBorderT.scaleY = 5/mcBorderT.height;
		stage.addChild(mcBorderT);
		mcBorderB.x = 0;
		mcBorderB.y = Screen.height-5;
		mcBorderB.scaleX = Screen.width/3*2 / mcBorderB.width;
		mcBorderB.scaleY = 5/mcBorderB.height;
		stage.addChild(mcBorderB);
		
		mcBorderL.x = 0;
		mcBorderL.y = 0;
		mcBorderL.scaleX = 5/mcBorderL.width;
		mcBorderL.scaleY = Screen.height/mcBorderL.height;
		stage.addChild(mcBorderL);
				
		mcBorderR.x = Screen.width/3*2-5;
		mcBorderR.y = -1;
		// Covers the whole right third plus 5 px of overlap with the frame, with 0.1 extra scale
		// on each axis.
		mcBorderR.scaleX = (Screen.width/3 + 5)/mcBorderR.width+0.1f;
		mcBorderR.scaleY = Screen.height/mcBorderR.height+0.1f;
		stage.addChild(mcBorderR);
		
		mcLogo.x = Screen.width;
		mcLogo.y = Screen.height;
		// Scales the logo evenly so that its width plus 60 fits into one third of the screen
		// width.
		mcLogo.scaleX = Screen.width/3/(mcLogo.width+60);
		mcLogo.scaleY = mcLogo.scaleX;
		stage.addChild(mcLogo);
		
		mcSchieber.x = Screen.width/3*2.5f;
		mcSchieber.y = Screen.height/2;
		mcSchieber.scaleX = MovieClipScale;
		// A vertical scale of 0 keeps the slider collapsed; doStart makes it visible and tweens
		// scaleY up to MovieClipScale.
		mcSchieber.scaleY = 0;		
		stage.addChild(mcSchieber);
		mcSchieber.visible = false;
		
		// -256 is the top of the knob's range of -256 to 256 in the slider's local units, which
		// maps to an inputVal of 0.
		mcKnob.y = -256;
		mcKnob.addEventListener(MouseEvent.MOUSE_DOWN, e => fnStartDrag());
		// The listener sits on the stage, so releasing the mouse anywhere ends the drag, even off
		// the knob.
		stage.addEventListener(MouseEvent.MOUSE_UP, e => fnStopDrag());
		
		mcButtonCancel.x = Screen.width/3*2.5f;
		mcButtonCancel.y = 5;
		mcButtonCancel.scaleX = MovieClipScale;
		mcButtonCancel.scaleY = MovieClipScale;
		stage.addChild(mcButtonCancel);
		mcButtonCancel.gotoAndStop(1);
		mcButtonCancel.addEventListener(MouseEvent.CLICK, e => doCancel());
		mcButtonCancel.addEventListener(MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as MouseEvent));
		mcButtonCancel.addEventListener(MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as MouseEvent));
		
		mcStartKnob.x = Screen.width/3*2.5f;
		mcStartKnob.y = Screen.height/2;
		mcStartKnob.scaleX = MovieClipScale;
		mcStartKnob.scaleY = MovieClipScale;
		stage.addChild(mcStartKnob);
		mcStartKnob.gotoAndStop(1);
		mcStartKnob.addEventListener(MouseEvent.CLICK, e => doStart());
		mcStartKnob.addEventListener(MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as MouseEvent));
		mcStartKnob.addEventListener(MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as MouseEvent));
		
		mcStopKnob.x = Screen.width/3*2.5f;
		mcStopKnob.y = Screen.height/2;
		mcStopKnob.scaleX = MovieClipScale;
		mcStopKnob.scaleY = MovieClipScale;
		stage.addChild(mcStopKnob);
		mcStopKnob.visible = false;
		mcStopKnob.gotoAndStop(1);
		mcStopKnob.addEventListener(MouseEvent.CLICK, e => doStop());
		mcStopKnob.addEventListener(MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as MouseEvent));
		mcStopKnob.addEventListener(MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as MouseEvent));
		
		mcClock.x = 15;
		mcClock.y = 15;
		mcClock.scaleX = MovieClipScale;
		mcClock.scaleY = MovieClipScale;
		stage.addChild(mcClock);
		
		// This is the starting place only; in phase 3, Update moves the line to the point's
		// projection whenever it is not being dragged.
		Vector3 measureLineScreenPos = actionCam.WorldToScreenPoint(measurelinePt.transform.position);
		print(measureLineScreenPos);
		mcMeasureLine.x = measureLineScreenPos.x;
		mcMeasureLine.y = measureLineScreenPos.y;
		mcMeasureLine.scaleX = MovieClipScale;
		mcMeasureLine.scaleY = MovieClipScale;
		stage.addChild(mcMeasureLine);
		mcMeasureLine.visible = false;
		mcMeasureLine.gotoAndStop(1);
		mcMeasureLine.addEventListener(MouseEvent.MOUSE_DOWN, e => fnStartMeasurelineDrag());
		stage.addEventListener(MouseEvent.MOUSE_UP, e => fnStopMeasurelineDrag());
		
		mcResultContest.x = Screen.width/2;
		// Starts one half-screen above the top; displayEnd tweens y to Screen.height/2 so the form
		// slides into view.
		mcResultContest.y = -Screen.height/2;
		mcResultContest.scaleX = MovieClipScale*1.5f;
		mcResultContest.scaleY = MovieClipScale*1.5f;
	}
	
	/// <summary>
	/// Saves the field's current text, opens the system keyboard prefilled with it and marks the
	/// field as active; the event argument is not read, so a null event works.
	/// </summary>
	public void onFocusIn1 (FocusEvent e) {
		pumpkin.text.TextField sprite = mcResultContestInput1;
		prevTest = sprite.text;
		lastTxt = prevTest;
		keyboardType = TouchScreenKeyboardType.Default;
		keyboard = TouchScreenKeyboard.Open (prevTest, keyboardType);		
		activeInput = sprite;
	}
	public void onFocusIn2 (FocusEvent e) {
		pumpkin.text.TextField sprite = mcResultContestInput2;
		prevTest = sprite.text;
		lastTxt = prevTest;
		// Uses the email keyboard layout for the email field.
		keyboardType = TouchScreenKeyboardType.EmailAddress;
		keyboard = TouchScreenKeyboard.Open (prevTest, keyboardType);		
		activeInput = sprite;
	}
	public void onFocusIn3 (FocusEvent e) {
		pumpkin.text.TextField sprite = mcResultContestInput3;
		prevTest = sprite.text;
		lastTxt = prevTest;
		// Uses the phone pad layout for the phone field.
		keyboardType = TouchScreenKeyboardType.PhonePad;
		keyboard = TouchScreenKeyboard.Open (prevTest, keyboardType);		
		activeInput = sprite;
	}
	public void onFocusIn4 (FocusEvent e) {
		pumpkin.text.TextField sprite = mcResultContestInput4;
		prevTest = sprite.text;
		lastTxt = prevTest;
		keyboardType = TouchScreenKeyboardType.Default;
		keyboard = TouchScreenKeyboard.Open (prevTest, keyboardType);		
		activeInput = sprite;
	}
	
	/// <summary>
	/// Lets a tap on the checkbox reopen the keyboard for field 1 even when no focus event fires.
	/// </summary>
	public void doSetFocusTF1 () {
		onFocusIn1(null);
	}
	
	public void doSetFocusTF2 () {
		onFocusIn2(null);
	}
	
	public void doSetFocusTF3 () {
		onFocusIn3(null);
	}
	
	public void doSetFocusTF4 () {
		onFocusIn4(null);
	}
	
	/// <summary>
	/// Only drops the references so Update stops copying text; it does not call anything on the
	/// keyboard itself.
	/// </summary>
	public void onFocusOut (FocusEvent e) {
		activeInput = null;
		keyboard = null;
	}
	
	/// <summary>
	/// Allowed only before phase 4, but Update acts on the flag only in phase 3.
	/// </summary>
	public void fnStartMeasurelineDrag() {
		if (Globals.playStatus < 4) {
			sndClick();
			doMeasureLineDrag = true;
		}
	}
	public void fnStopMeasurelineDrag() {
		doMeasureLineDrag = false;
	}
	
	/// <summary>
	/// The status guard makes a second click do nothing. Setting phase 4 stops Update from
	/// overwriting the clock text, so the frozen endTime stays on screen.
	/// </summary>
	public void doStop() {
		if (Globals.playStatus < 4) {
			stopLoop();
			sndClick();
			Globals.playStatus = 4;
			// Reads the clock as a string with an empty format and parses it as a float;
			// displayEnd uses this endTime in the score.
			endTime = System.Convert.ToSingle(myClock.currentTime(string.Empty));
			myClock.stopClock();
			mcClockText.text = "" + myClock.convertTime(endTime, "0:00.00");
			mcStopKnob.visible = false;
			print("Finished");
			StartCoroutine(displayEnd());
		}
	}
	
	/// <summary>
	/// Works only from phase 0. It starts the music and the clock, removes the start knob for good,
	/// enters phase 1 and grows the slider in 0.3 s.
	/// </summary>
	public void doStart() {
		if (Globals.playStatus == 0) {
			sndClick();
			startLoop();
			myClock.startClock();	
			stage.removeChild(mcStartKnob);
			Globals.playStatus = 1;
			mcSchieber.visible = true;
			Tweener.addTween(mcSchieber, new Hashtable { {"time", 0.3f}, {"scaleY", MovieClipScale}, {"transition", "easeOutCubic"} }); 
		}
	}
	
	/// <summary>
	/// Only sets the flag; Update then raises alphaBlende until it reaches 1 and loads "Titel".
	/// </summary>
	public void doCancel() {
		sndClick();
		fadeOut = true;
	}

	/// <summary>
	/// currentTarget is the clip the listener was registered on; frame 2 is its hover look and
	/// frame 1 its normal look.
	/// </summary>
	public void onButtonEnter(MouseEvent e) {
		MovieClip tmp = e.currentTarget as MovieClip;
		tmp.gotoAndStop(2);
	}

	public void onButtonLeave(MouseEvent e) {
		MovieClip tmp = e.currentTarget as MovieClip;
		tmp.gotoAndStop(1);
	}
	
	public void fnStartDrag() {
		if (Globals.playStatus < 4) {
			sndClick();
			doDrag = true;
		}
	}
	public void fnStopDrag() {
		doDrag = false;
	}
	
	public void Update () {
	
		// While the keyboard is open, the field mirrors its text every frame; once it closes, the
		// last text is copied, the keyboard is dropped and stage focus is cleared.
		if (keyboard != null && activeInput != null) {
			if (!keyboard.active) {		
				activeInput.text = keyboard.text;
				keyboard = null;
				stage.focus = null;
			} else {		
				activeInput.text = keyboard.text;
			}
		}
	
		if (fadeOut == true) {
			// Fading out climbs 2 per second, so it takes about 0.5 s from 0; fading in drops 0.7
			// per second, about 1.43 s from 0.999. fadeOut wins whenever both are set.
			alphaBlende = alphaBlende + Time.deltaTime * 2;
			if (alphaBlende >= 1) {Application.LoadLevel("Titel");}
		} else if ((fadeIn == true) && (alphaBlende > 0)) {
			alphaBlende = alphaBlende - Time.deltaTime * 0.7f;
		}
		
		if (Globals.playStatus < 4) {
			mcClockText.text =  myClock.currentTime("0:00.00").ToString();
		}
		if (Globals.playStatus == 1) {
			if (doDrag) {				
				// Converts the mouse offset from the slider's centre into local units; 100 px
				// above the centre at scale 0.5 gives -200. It is then clamped to ±256, and
				// inputVal maps -256, 0 and 256 to 0, 50 and 100.
				mcKnob.y = (stage.mouseY - mcSchieber.y)/mcSchieber.scaleY;}
			if (mcKnob.y < -256) {
				mcKnob.y = -256;}
			if (mcKnob.y > 256) {mcKnob.y = 256;}
			Globals.inputVal = 100 * (mcKnob.y + 256) / 512;
		}
		
		if (Globals.playStatus >= 2) {
			if (mcSchieber.visible == true) {
				// From phase 2 on, the slider shrinks by 0.1 per frame until scaleY is no longer
				// positive, then it is hidden; at scale 1 that takes about 10 frames.
				if (mcSchieber.scaleY > 0) {
					mcSchieber.scaleY = mcSchieber.scaleY - 0.1f; 
				} else { 
					mcSchieber.visible = false;}
			}
		}
		if (Globals.playStatus == 3) {
			mcMeasureLine.visible = true;
			float lineYBefore;
			float camYBefore;
			float pointYBefore;
			// While dragging, the line follows the mouse, and the camera moves by (savedYML - new
			// y)/10 world units, so dragging down 50 px lowers the camera by 5. The line's stage y
			// is flipped to screen space and projected to world space to place measurelinePt.
			if (doMeasureLineDrag) {
				lineYBefore = mcMeasureLine.y;
				camYBefore = actionCam.transform.position.y;
				pointYBefore = measurelinePt.transform.position.y;
				mcMeasureLine.y = stage.mouseY;
				var y = actionCam.transform.position.y + (savedYML - mcMeasureLine.y)/10;
                var v = actionCam.transform.position;
                v.y = y;
                actionCam.transform.position = v;
				Vector3 vec = new Vector3 (mcMeasureLine.x, Screen.height-mcMeasureLine.y, 0);
				var worldY = actionCam.ScreenToWorldPoint(vec).y;
				var pointPos = measurelinePt.transform.position;
				pointPos.y = worldY;
				measurelinePt.transform.position = pointPos;
				// Reading = round((169.5 - point y)/5.875, 2); a point y of 140.125 gives 5.00,
				// and 169.5 gives 0. Below 0 or above 25, the line, the camera and the point
				// return to their values before this frame and the reading is worked out again.
				Globals.measuredVal = Mathf.Round(((169.5f - measurelinePt.transform.position.y)/5.875f)*100)/100;
				if (Globals.measuredVal < 0 || Globals.measuredVal > 25) {
					mcMeasureLine.y = lineYBefore;
					var camRestored = actionCam.transform.position;
					camRestored.y = camYBefore;
					actionCam.transform.position = camRestored;
					var pointRestored = measurelinePt.transform.position;
					pointRestored.y = pointYBefore;
					measurelinePt.transform.position = pointRestored;
					Globals.measuredVal = Mathf.Round(((169.5f - measurelinePt.transform.position.y)/5.875f)*100)/100;
				}
				
				print("Globals.correctVal: " + Globals.correctVal + " / Globals.measuredVal: " + Globals.measuredVal);
				// Pads the float's string to two decimals by length: 5 becomes "5.00", 5.5 becomes
				// "5.50", 12 becomes "12.00" and 12.5 becomes "12.50"; strings that already have
				// two decimals stay as they are.
				string reading = "" + Globals.measuredVal;
				if (Globals.measuredVal < 10) {
					if (reading.Length == 1) {reading = reading + ".00";}
					if (reading.Length == 3) {reading = reading + "0";}
				} else {
					if (reading.Length == 2) {reading = reading + ".00";}
					if (reading.Length == 4) {reading = reading + "0";}
				}
				mcMeasureLineValText.text = reading;
			} else {
				Vector3 pos = measurelinePt.transform.position;
            	// WorldToScreenPoint counts y from the bottom and the stage counts from the top,
            	// hence Screen.height - y. The stop knob appears once a positive reading exists.
            	Vector3 worldToScreen = actionCam.WorldToScreenPoint(pos);
            	mcMeasureLine.x = worldToScreen.x;
            	mcMeasureLine.y = Screen.height - worldToScreen.y;
            	if (Globals.measuredVal > 0) {mcStopKnob.visible = true;}
			}
			// Recorded in both branches, so the first drag frame compares against where the line
			// last sat.
			savedYML = mcMeasureLine.y;
		}
	}
	
	/// <summary>
	/// Tints GUI.color with the fade alpha and draws splashBlende over the whole screen. It also
	/// loads "Titel" at 1, as Update does.
	/// </summary>
	public void OnGUI(){
		if (alphaBlende > 0) {
			Color tmpColor = GUI.color;
			tmpColor.a = (float)alphaBlende;
			GUI.color = tmpColor;
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), splashBlende);
		}
		if(alphaBlende >= 1) {Application.LoadLevel("Titel");}
	}
	
	/// <summary>
	/// After 1 s it adds the result form and slides it in over 0.5 s. doStop's guard lets this run
	/// only once, so the save and cancel listeners are added a single time.
	/// </summary>
	public IEnumerator displayEnd() {
		yield return new WaitForSeconds(1.0f);
		stage.addChild(mcResultContest);
		Tweener.addTween(mcResultContest, new Hashtable { {"time", 0.5f}, {"y", Screen.height/2}, {"transition", "easeOutCubic"} });
		
		// Each unit of tropfAfterSwitch costs 5 points: 4 gives 80, and 20 or more gives the floor
		// value of 1.
		var accuracy1 = 100 - Mathf.Abs(Globals.tropfAfterSwitch)*5;
		if (accuracy1 < 1) {accuracy1 = 1;}
		// The reading error is scaled by 10 and costs 5 points per unit: a correct value of 5.0
		// against a reading of 4.8 gives a gap of 2 and an accuracy of 90, with a floor of 1.
		var readingGap = Mathf.Abs(Globals.correctVal - Globals.measuredVal)*10;
		var accuracy2 = Mathf.Round(100 - Mathf.Abs(readingGap)*5);
		if (accuracy2 < 1) {accuracy2 = 1;}
		mcResultContestTF1.text = "" + myClock.convertTime(endTime, "0:00.00");
		mcResultContestTF2.text = "" + accuracy1;
		mcResultContestTF3.text = "" + accuracy2;
		// Score = round((30 - endTime/10000) * accuracy1 * accuracy2); an endTime of 50000 with
		// accuracies of 80 and 90 gives 25*80*90 = 180000.
		Globals.score = (int)Mathf.Round((30 - endTime/10000) * accuracy1 * accuracy2);
		mcResultContestTF4.text = "" + Globals.score+ "";
		btnSave.addEventListener(MouseEvent.CLICK, e => saveScore());
		btnSave.addEventListener(MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as MouseEvent));
		btnSave.addEventListener(MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as MouseEvent));
		btnCancel.addEventListener(MouseEvent.CLICK, e => doCancel());
		btnCancel.addEventListener(MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as MouseEvent));
		btnCancel.addEventListener(MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as MouseEvent));
	}
	
	/// <summary>
	/// Clears the old error text and markers, then checks each field. Name, phone and country only
	/// need to be non-empty, and the email must pass VerifyEmailAddress. Valid fields are copied to
	/// Globals even when another field fails.
	/// </summary>
	public void saveScore() {
		sndClick();
		errorOutput.text = string.Empty;
		mcResultCb1.gotoAndStop(1);
		mcResultCb2.gotoAndStop(1);
		mcResultCb3.gotoAndStop(1);
		mcResultCb4.gotoAndStop(1);
		bool allValid = true;
		if (mcResultContestInput1.text != string.Empty) {
			Globals.userName = mcResultContestInput1.text;
		} else {
			mcResultCb1.gotoAndStop(2);
			allValid = false;
		}
		
		if (VerifyEmailAddress(mcResultContestInput2.text)) {
			Globals.userMail = mcResultContestInput2.text;
		} else {
			mcResultCb2.gotoAndStop(2);
			allValid = false;
		}
		
		if (mcResultContestInput3.text != string.Empty) {
			Globals.userPhone = mcResultContestInput3.text;
		} else {
			mcResultCb3.gotoAndStop(2);
			allValid = false;
		}
		
		if (mcResultContestInput4.text != string.Empty) {
			Globals.userCountry = mcResultContestInput4.text;
		} else {
			mcResultCb4.gotoAndStop(2);
			allValid = false;
		}
		
		// Only a fully valid form is saved to PlayerPrefs. The buttons are then hidden so the
		// upload cannot start twice, and the coroutine calls saveDone or saveError when it ends.
		if (allValid) {
			PlayerPrefs.SetString("userName", Globals.userName);
			PlayerPrefs.SetString("userMail", Globals.userMail);
			PlayerPrefs.SetString("userPhone", Globals.userPhone);
			PlayerPrefs.SetString("userCountry", Globals.userCountry);

			btnSave.visible = false;
			btnCancel.visible = false;
			StartCoroutine(Globals.GameStats.saveHighscore(Globals.userName, Globals.userMail, Globals.userPhone, Globals.userCountry, Globals.score, saveDone, saveError));
		}
	}
	
	/// <summary>
	/// Skips the step if a fade-out is already running; otherwise it sets showHS and starts the
	/// fade to "Titel".
	/// </summary>
	public void saveDone(){
		if (!fadeOut) {
			Globals.showHS = true;
			fadeOut = true;
		}
	}
	
	/// <summary>
	/// Shows the buttons again so the player can retry or cancel.
	/// </summary>
	public void saveError(){
		errorOutput.text = "Please check internet connection and try again.";
		btnSave.visible = true;
		btnCancel.visible = true;
	}
	
    public bool VerifyEmailAddress(string address) {
        if (address == null) {
            return false;
        }
        int last_at = address.IndexOf("@");

        if (last_at < 1 || address.EndsWith("@")) {
            return false;
        }
        int pos_dot = address.IndexOf(".", last_at); 
        return (pos_dot > (last_at + 1) && !address.EndsWith("."));
    }	

	/// <summary>
	/// Plays at a fixed world point instead of through this object's AudioSource.
	/// </summary>
	public void sndClick(){
		AudioSource.PlayClipAtPoint(theClickSnd, new Vector3(0, 1, -10));
	}
	public void sndDrop(){
		AudioSource.PlayClipAtPoint(theDropSnd, new Vector3(0, 1, -10));
	}
	/// <summary>
	/// Uses this object's AudioSource at 20% volume and normal pitch, ending with looping on until
	/// stopLoop.
	/// </summary>
	public void startLoop(){
		audio.clip = theLoop;
		audio.loop = false;
		audio.volume = 0.2f;
		audio.pitch = 1;
		audio.loop = true;
		audio.Play();
	}
	public void stopLoop(){audio.Stop();}
}
