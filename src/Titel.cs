/*
 * Runs a title screen built from pumpkin display clips and a full-screen fade overlay. Start loads
 * every clip from the swf resources and lays the menu out in the left two-thirds of the screen,
 * with the logo and a rotated badge in the right third. It then wires mouse listeners so that
 * clicks show or hide the instruction, highscore and play-and-win panels, and the badge swaps
 * between its two clips. Any Play button resets the round values in Globals and sets fadeOut. From
 * then on, Update raises alphaBlende and OnGUI draws the overlay with it, and the Gameplay scene
 * is loaded once the alpha reaches 1.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Titel : MonoBehaviour
{
    public AudioClip theClickSnd;
    public Texture2D splashBlende;
    /// <summary>
    /// Overlay alpha shared by Update and OnGUI. It starts just under 1, so the first frames are
    /// covered by the splash texture, which then fades away.
    /// </summary>
    private double alphaBlende = 0.999f;
    /// <summary>
    /// Stays true for the whole scene. Update checks fadeOut first, so setting fadeOut takes over
    /// from the fade-in.
    /// </summary>
    private bool fadeIn = true;
    private bool fadeOut = false;

    private float MovieClipScale;

    private pumpkin.display.Stage stage;
    private pumpkin.display.MovieClip mcCornerLT;
    private pumpkin.display.MovieClip mcCornerRT;
    private pumpkin.display.MovieClip mcCornerLB;
    private pumpkin.display.MovieClip mcCornerRB;
    private pumpkin.display.MovieClip mcBorderT;
    private pumpkin.display.MovieClip mcBorderL;
    private pumpkin.display.MovieClip mcBorderR;
    private pumpkin.display.MovieClip mcBorderB;

    private pumpkin.display.MovieClip mcLogo;
    private pumpkin.display.MovieClip mcTitelimage;
    private pumpkin.display.MovieClip mcTitelText;

    private pumpkin.display.MovieClip mcButtonPlayGame;
    private pumpkin.display.MovieClip mcButtonHighscore;
    private pumpkin.display.MovieClip mcButtonInstruction;

    private pumpkin.display.MovieClip mcInstruction;
    private pumpkin.display.MovieClip mcInstructionBtnBack;
    private pumpkin.display.MovieClip mcInstructionBtnPlay;

    private pumpkin.display.MovieClip mcHighscore;
    private pumpkin.display.MovieClip mcHighscoreBtnBack;
    private pumpkin.display.MovieClip mcHighscoreBtnPlay;
    private pumpkin.display.MovieClip mcHighscoreHL;
    private pumpkin.text.TextField mcHighscoreHS1;
    private pumpkin.text.TextField mcHighscoreHS2;
    private pumpkin.text.TextField mcHighscoreHS3;
    private pumpkin.text.TextField mcHighscoreHS4;
    private pumpkin.text.TextField mcHighscoreHS5;
    private pumpkin.text.TextField mcHighscoreHS6;

    private pumpkin.display.MovieClip mcMoreAbout;

    private pumpkin.display.MovieClip mcPlayAndWin;
    private pumpkin.display.MovieClip mcPlayAndWinWin;
    private pumpkin.display.MovieClip mcPlayAndWinWinBtnBack;
    private pumpkin.display.MovieClip mcPlayAndWinWinBtnPlay;

    /// <summary>
    /// Final badge scales, computed once in Start and reused as tween targets by showMA and showPW.
    /// </summary>
    private float t_endScaleMA;
    private float t_endScalePW;

    // Use this for initialization
    public virtual void  Start ()
    {
        // Every clip below is added to this shared overlay stage, so Start needs the overlay
        // camera's instance to exist already.
        stage = MovieClipOverlayCameraBehaviour.instance.stage;
        float scalex = Screen.width/1024.0f;
        float scaley = Screen.height/768.0f;
        if(scalex > scaley)
            MovieClipScale = scaley;
        else
            MovieClipScale = scalex;

        mcCornerLT = new pumpkin.display.MovieClip("FlashRes/Rahmen.swf:mcCornerLT");
        mcCornerRT = new pumpkin.display.MovieClip("FlashRes/Rahmen.swf:mcCornerRT");
        mcCornerLB = new pumpkin.display.MovieClip("FlashRes/Rahmen.swf:mcCornerLB");
        mcCornerRB = new pumpkin.display.MovieClip("FlashRes/Rahmen.swf:mcCornerRB");
        mcBorderT = new pumpkin.display.MovieClip("FlashRes/Rahmen.swf:mcBorder");
        mcBorderL = new pumpkin.display.MovieClip("FlashRes/Rahmen.swf:mcBorder");
        mcBorderR = new pumpkin.display.MovieClip("FlashRes/Rahmen.swf:mcBorder");
        mcBorderB = new pumpkin.display.MovieClip("FlashRes/Rahmen.swf:mcBorder");

        mcLogo = new pumpkin.display.MovieClip("FlashRes/Rahmen.swf:mcLogo");
        mcTitelimage = new pumpkin.display.MovieClip("FlashRes/Titel.swf:mcTitelimage");
        mcTitelText = new pumpkin.display.MovieClip("FlashRes/Titel.swf:mcTitelText");

        mcButtonPlayGame = new pumpkin.display.MovieClip("FlashRes/Titel.swf:mcButtonPlayGame");
        mcButtonHighscore = new pumpkin.display.MovieClip("FlashRes/Titel.swf:mcButtonHighscore");
        mcButtonInstruction = new pumpkin.display.MovieClip("FlashRes/Titel.swf:mcButtonInstruction");
 
        mcInstruction = new pumpkin.display.MovieClip("FlashRes/Titel.swf:mcInstruction");
        // The panels' buttons and text fields are child clips looked up by name. They must be
        // fetched before the listeners further down are attached to them.
        mcInstructionBtnBack = (pumpkin.display.MovieClip)mcInstruction.getChildByName("btnBack");
        mcInstructionBtnPlay = (pumpkin.display.MovieClip)mcInstruction.getChildByName("btnPlay");
        mcInstruction.visible = false;

        mcHighscore = new pumpkin.display.MovieClip("FlashRes/Titel.swf:mcHighscore");
        mcHighscoreBtnBack = (pumpkin.display.MovieClip)mcHighscore.getChildByName("btnBack");
        mcHighscoreBtnPlay = (pumpkin.display.MovieClip)mcHighscore.getChildByName("btnPlay");
        mcHighscoreHS1 = (pumpkin.text.TextField)mcHighscore.getChildByName("txt1");
        mcHighscoreHS2 = (pumpkin.text.TextField)mcHighscore.getChildByName("txt2");
        mcHighscoreHS3 = (pumpkin.text.TextField)mcHighscore.getChildByName("txt3");
        mcHighscoreHS4 = (pumpkin.text.TextField)mcHighscore.getChildByName("txt4");
        mcHighscoreHS5 = (pumpkin.text.TextField)mcHighscore.getChildByName("txt5");
        mcHighscoreHS6 = (pumpkin.text.TextField)mcHighscore.getChildByName("txt6");
        mcHighscoreHL = (pumpkin.display.MovieClip)mcHighscore.getChildByName("highlight");
        // The score columns start empty. Update fills them from Gamestats only while the panel is
        // visible.
        mcHighscoreHS1.text = string.Empty;
        mcHighscoreHS2.text = string.Empty;
        mcHighscoreHS3.text = string.Empty;
        mcHighscoreHS4.text = string.Empty;
        mcHighscoreHS5.text = string.Empty;
        mcHighscoreHS6.text = string.Empty;
        mcHighscore.visible = false;

        mcMoreAbout = new pumpkin.display.MovieClip("FlashRes/Titel.swf:mcMoreAbout");
        mcPlayAndWin = new pumpkin.display.MovieClip("FlashRes/Titel.swf:mcPlayAndWin");
        mcPlayAndWinWin = new pumpkin.display.MovieClip("FlashRes/Titel.swf:mcPlayAndWinWin");
        mcPlayAndWinWinBtnBack = (pumpkin.display.MovieClip)mcPlayAndWinWin.getChildByName("btnBack");
        mcPlayAndWinWinBtnPlay = (pumpkin.display.MovieClip)mcPlayAndWinWin.getChildByName("btnPlay");

        // The main area is the left two-thirds of the screen, computed in integers. For example,
        // at 1024 pixels wide, 1024/3 is 341, so the area is 682 wide and the image is centred at
        // x 341.
        mcTitelimage.x = ((Screen.width / 3) * 2) / 2;
        mcTitelimage.y = Screen.height / 2.2f;
        mcTitelimage.scaleX = ((Screen.width / 3) * 2) / mcTitelimage.width / 2.2f;
        mcTitelimage.scaleY = mcTitelimage.scaleX;
        stage.addChild(mcTitelimage);
        mcTitelText.x = ((Screen.width / 3) * 2) / 2;
        mcTitelText.y = Screen.height / 7;
        mcTitelText.scaleX = ((Screen.width / 3) * 2) / mcTitelText.width;
        mcTitelText.scaleY = mcTitelText.scaleX;
        stage.addChild(mcTitelText);

        // Each menu button is scaled to a quarter of the main-area width. The highscore button
        // sits at x = width/3, and the other two buttons sit 1.2 scaled button widths to its left
        // and right. All three share y = (height/10)*9, which is 76*9 = 684 at 768 pixels high.
        mcButtonInstruction.scaleX = ((Screen.width / 3) * 2) / mcButtonInstruction.width/4;
        mcButtonInstruction.scaleY = mcButtonInstruction.scaleX;
        mcButtonInstruction.x = Screen.width / 3 - (mcButtonInstruction.width * mcButtonInstruction.scaleX*1.2f);
        mcButtonInstruction.y = (Screen.height / 10) * 9;
        stage.addChild(mcButtonInstruction);
        mcButtonHighscore.scaleX = ((Screen.width / 3) * 2) / mcButtonHighscore.width / 4;
        mcButtonHighscore.scaleY = mcButtonHighscore.scaleX;
        mcButtonHighscore.x = Screen.width / 3;
        mcButtonHighscore.y = (Screen.height / 10) * 9;
        stage.addChild(mcButtonHighscore);
        mcButtonPlayGame.scaleX = ((Screen.width / 3) * 2) / mcButtonPlayGame.width / 4;
        mcButtonPlayGame.scaleY = mcButtonPlayGame.scaleX;
        mcButtonPlayGame.x = Screen.width / 3 + (mcButtonPlayGame.width * mcButtonPlayGame.scaleX * 1.2f);
        mcButtonPlayGame.y = (Screen.height / 10) * 9;
        stage.addChild(mcButtonPlayGame);

        // The three panels are scaled to the main-area width and pinned to the top-left. The
        // instruction and highscore panels were hidden when they were created, and the
        // play-and-win window is hidden right after it is added.
        mcInstruction.scaleX = ((Screen.width / 3) * 2) / mcInstruction.width;
        mcInstruction.scaleY = mcInstruction.scaleX;
        mcInstruction.x = 0;
        mcInstruction.y = 0;
        stage.addChild(mcInstruction);

        mcHighscore.scaleX = ((Screen.width / 3) * 2) / mcHighscore.width;
        mcHighscore.scaleY = mcHighscore.scaleX;
        mcHighscore.x = 0;
        mcHighscore.y = 0;
        stage.addChild(mcHighscore);

        mcPlayAndWinWin.scaleX = ((Screen.width / 3) * 2) / mcPlayAndWinWin.width;
        mcPlayAndWinWin.scaleY = mcPlayAndWinWin.scaleX;
        mcPlayAndWinWin.x = 0;
        mcPlayAndWinWin.y = 0;
        stage.addChild(mcPlayAndWinWin);
        mcPlayAndWinWin.visible = false;

        // Button Action Listeners

        // PlayAndWin Window
        mcPlayAndWinWinBtnBack.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnHidePAW());
        // Every button gets the same enter and leave handlers, which switch between frame 1 and
        // frame 2. gotoAndStop(1) puts each button in its resting frame before the first hover.
        mcPlayAndWinWinBtnBack.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcPlayAndWinWinBtnBack.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));
        mcPlayAndWinWinBtnBack.gotoAndStop(1);
        mcPlayAndWinWinBtnPlay.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnStartGame());
        mcPlayAndWinWinBtnPlay.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcPlayAndWinWinBtnPlay.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));
        mcPlayAndWinWinBtnPlay.gotoAndStop(1);
        // Intro Buttons
        mcButtonInstruction.gotoAndStop(1);
        mcButtonHighscore.gotoAndStop(1);
        mcButtonPlayGame.gotoAndStop(1);

        // All four Play buttons, on the menu and on each panel, go through fnStartGame. Starting
        // the game therefore always resets the same Globals.
        mcButtonPlayGame.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnStartGame());
        mcButtonPlayGame.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcButtonPlayGame.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));
        mcButtonHighscore.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnShowHS());
        mcButtonHighscore.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcButtonHighscore.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));
        mcButtonInstruction.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnShowInstr());
        mcButtonInstruction.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcButtonInstruction.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));

        // Instructions
        mcInstructionBtnBack.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnHideInstr());
        mcInstructionBtnBack.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcInstructionBtnBack.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));
        mcInstructionBtnBack.gotoAndStop(1);
        mcInstructionBtnPlay.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnStartGame());
        mcInstructionBtnPlay.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcInstructionBtnPlay.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));
        mcInstructionBtnPlay.gotoAndStop(1);

        // Highscore
        mcHighscoreBtnBack.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnHideHS());
        mcHighscoreBtnBack.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcHighscoreBtnBack.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));
        mcHighscoreBtnBack.gotoAndStop(1);
        mcHighscoreBtnPlay.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnStartGame());
        mcHighscoreBtnPlay.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcHighscoreBtnPlay.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));
        mcHighscoreBtnPlay.gotoAndStop(1);

        // Rahmen
        mcCornerLT.x = 0;
        mcCornerLT.y = 0;
        stage.addChild(mcCornerLT);
        // The right-hand corners are placed so their right edges meet the main-area edge at 2/3 of
        // the screen width.
        mcCornerRT.x = ((Screen.width / 3) * 2) - mcCornerRT.width;
        mcCornerRT.y = 0;
        stage.addChild(mcCornerRT);
        mcCornerLB.x = 0;
        mcCornerLB.y = Screen.height - mcCornerLB.height;
        stage.addChild(mcCornerLB);
        mcCornerRB.x = ((Screen.width / 3) * 2) - mcCornerRB.width;
        mcCornerRB.y = Screen.height - mcCornerRB.height;
        stage.addChild(mcCornerRB);

        mcBorderT.x = 0;
        mcBorderT.y = 0;
        mcBorderT.scaleX = ((Screen.width / 3) * 2) / mcBorderT.width;
        // The top and bottom borders are stretched into 5-pixel strips across the main area. The
        // bottom strip starts 5 pixels above the screen bottom.
        mcBorderT.scaleY = 5.0f/mcBorderT.height;
        stage.addChild(mcBorderT);
        mcBorderB.x = 0;
        mcBorderB.y = Screen.height - 5;
        mcBorderB.scaleX = ((Screen.width / 3) * 2) / mcBorderB.width;
        mcBorderB.scaleY = 5.0f / mcBorderB.height;
        stage.addChild(mcBorderB);
        mcBorderL.x = 0;
        mcBorderL.y = 0;
        mcBorderL.scaleX = 5.0f / mcBorderL.width;
        mcBorderL.scaleY = Screen.height / mcBorderL.height ;
        stage.addChild(mcBorderL);
        // The right border starts 5 pixels inside the main area and is scaled to width/3 + 5, plus
        // 0.1 extra scale. It therefore covers the whole right third behind the logo and the
        // badges.
        mcBorderR.x = ((Screen.width / 3) * 2) - 5;
        mcBorderR.y = -1;
        mcBorderR.scaleX = ((Screen.width / 3)+5) / mcBorderR.width + 0.1f;
        mcBorderR.scaleY = Screen.height / mcBorderR.height  + 0.1f;
        stage.addChild(mcBorderR);

        // Logo
        mcLogo.x = Screen.width;
        mcLogo.y = Screen.height;
        mcLogo.scaleX = Screen.width/3/(mcLogo.width+60);
        mcLogo.scaleY = mcLogo.scaleX;
        stage.addChild(mcLogo);

        // More about
        t_endScaleMA = (Screen.width / 3) / (mcMoreAbout.width - 40);
        t_endScalePW = (Screen.width / 3) / (mcPlayAndWin.width - 40);

        // Both badges share the same position and the -13 rotation. Only one of them is visible at
        // a time: More-About at start, Play-and-Win hidden.
        mcMoreAbout.x = (Screen.width / 3) * 2;
        mcMoreAbout.y = Screen.height / 4;
        mcMoreAbout.scaleX = t_endScaleMA;
        mcMoreAbout.scaleY = t_endScaleMA;
        mcMoreAbout.rotation = -13;
        mcMoreAbout.gotoAndStop(1);
        mcMoreAbout.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnShowMoreAbout());
        mcMoreAbout.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcMoreAbout.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));
        stage.addChild(mcMoreAbout);
        mcMoreAbout.visible = true;

        mcPlayAndWin.x = (Screen.width / 3) * 2;
        mcPlayAndWin.y = Screen.height / 4;
        mcPlayAndWin.scaleX = t_endScalePW;
        mcPlayAndWin.scaleY = t_endScalePW;
        mcPlayAndWin.rotation = -13;
        mcPlayAndWin.gotoAndStop(1);
        mcPlayAndWin.addEventListener(pumpkin.events.MouseEvent.CLICK, e => fnShowPlayAndWin());
        mcPlayAndWin.addEventListener(pumpkin.events.MouseEvent.MOUSE_ENTER, e => onButtonEnter(e as pumpkin.events.MouseEvent));
        mcPlayAndWin.addEventListener(pumpkin.events.MouseEvent.MOUSE_LEAVE, e => onButtonLeave(e as pumpkin.events.MouseEvent));
        stage.addChild(mcPlayAndWin);
        mcPlayAndWin.visible = false;

        // When Globals.showHS is set before this scene loads, the highscore panel opens at once
        // and the player's row is highlighted (see fnShowHS).
        if (Globals.showHS)
            fnShowHS();
    }

    public virtual void  sndClick ()
    {
        // Plays the click as a one-shot clip at a fixed world point. Every handler that gives
        // click feedback goes through this method.
        AudioSource.PlayClipAtPoint(theClickSnd, new Vector3(0, 1, -10));
    }

    public virtual void  fnShowMoreAbout ()
    {
        sndClick();
        // Opens an external web page from the More-About badge. It changes no state in this scene.
        Application.OpenURL("http://products.example/");
    }

    public virtual void  showMA ()
    {
        // The visibility check stops a repeated call from restarting the pop-in tween on a badge
        // that is already shown. Showing this badge hides the Play-and-Win one.
        if (mcMoreAbout.visible == false)
        {
            mcMoreAbout.rotation = 10;
            mcMoreAbout.visible = true;
            mcPlayAndWin.visible = false;
            mcMoreAbout.scaleX = 0.01f;
            mcMoreAbout.scaleY = 0.01f;
            // Pop-in animation: the badge starts at scale 0.01 and rotation 10, then springs over
            // 0.8 seconds to rotation -13 and its end scale with an elastic ease.
            pumpkin.tweener.Tweener.addTween(mcMoreAbout, new Hashtable{{"time",0.8f},{"rotation",-13}, {"scaleX",t_endScaleMA}, {"scaleY",t_endScaleMA}, {"transition","easeOutElastic"}});
        }
    }

    public virtual void  showPW ()
    {
        // Mirror of showMA. It shows the Play-and-Win badge with the same pop-in and hides the
        // More-About badge.
        if (mcPlayAndWin.visible == false)
        {
            mcPlayAndWin.rotation = 10;
            mcPlayAndWin.visible = true;
            mcMoreAbout.visible = false;
            mcPlayAndWin.scaleX = 0.01f;
            mcPlayAndWin.scaleY = 0.01f;
            pumpkin.tweener.Tweener.addTween(mcPlayAndWin, new Hashtable{{"time",0.8f},{"rotation",-13}, {"scaleX",t_endScalePW}, {"scaleY",t_endScalePW}, {"transition","easeOutElastic"}});
        }
    }

    /// <summary>
    /// Closing the play-and-win window swaps the badge back to Play-and-Win. fnShowPlayAndWin
    /// swapped it to More-About.
    /// </summary>
    public virtual void  fnHidePAW ()
    {
        sndClick();
        mcPlayAndWinWin.visible = false;
        showPW();
    }

    public virtual void  fnShowPlayAndWin ()
    {
        sndClick();
        mcPlayAndWinWin.visible = true;
        // While the window is open, the badge spot shows More-About instead of the Play-and-Win
        // badge that was just clicked.
        showMA();
    }

    public virtual void  fnShowInstr ()
    {
        sndClick();
        mcInstruction.visible = true;
    }

    public virtual void  fnHideInstr ()
    {
        sndClick();
        mcInstruction.visible = false;
    }

    public virtual void  fnShowHS ()
    {
        // Make some API calls for HS
        StartCoroutine(Globals.GameStats.loadHighscore(0,10,hsLoadError));
        mcHighscore.visible = true;
        showMA();
        // Columns 4 to 6 hold only the player's own row when it falls outside the listed ten. They
        // are cleared first, so an earlier row never lingers.
        mcHighscoreHS4.text = string.Empty;
        mcHighscoreHS5.text = string.Empty;
        mcHighscoreHS6.text = string.Empty;

        if (Globals.showHS)
        {
            // showHS is cleared here, so the highlight is shown only once, on the first opening
            // after it was set.
            Globals.showHS = false;
            mcHighscoreHL.visible = true;
            // userPos is zero-based, since it is displayed as userPos + 1. A value above 9 means
            // the row lies outside the first ten. For example, userPos 14 writes "15." with the
            // player's name and score into columns 4 to 6, and the highlight moves to y 1257.
            if (Globals.userPos > 9)
            {
                mcHighscoreHS4.text = string.Empty + (Globals.userPos + 1) + ".";
                mcHighscoreHS5.text = string.Empty + Globals.userName;
                mcHighscoreHS6.text = string.Empty + Globals.score;

                mcHighscoreHL.y = 1257;
            }
            else
                mcHighscoreHL.y = 787 + (43 * Globals.userPos);
        }
        else
        {
            // The click sound plays only on a manual opening, so the automatic opening from Start
            // is silent.
            sndClick();
            mcHighscoreHL.visible = false;
        }
    }

    public virtual void  hsLoadError ()
    {
        // Column two is used for the message because it is the wide text column. Update copies it
        // from Gamestats while the panel stays open, so the message is kept there too.
        mcHighscoreHS2.text = "Can't load scores. Please check your internet connection.";
        Gamestats.hs_spalte2 = mcHighscoreHS2.text;
    }

    public virtual void  fnHideHS ()
    {
        sndClick();
        mcHighscore.visible = false;
        // Closing the highscore panel swaps the badge back to Play-and-Win, undoing the showMA
        // call in fnShowHS.
        showPW();
    }

    public virtual void fnStartGame ()
    {
        // Resets the per-round Globals that the Gameplay scene reads. The scene itself is not
        // loaded here. Setting fadeOut makes Update raise the overlay alpha until the load
        // happens.
        sndClick();
        Globals.colorChanged = false;
        Globals.playStatus = 0;
        Globals.inputVal = 0;
        Globals.addLevel = 0;
        Globals.fillLevel = 100;
        Globals.measuredVal = 0;
        Globals.tropfAfterSwitch = 0;
        fadeOut=true;
    }

    // Update is called once per frame
    public virtual void  Update ()
    {
        if (fadeOut)
        {
            // The fade-out adds 2 alpha per second. From 0, it reaches 1 in about half a second,
            // and the Gameplay scene is loaded then.
            alphaBlende = alphaBlende + Time.deltaTime * 2;
            if (alphaBlende >= 1)
            {
                Application.LoadLevel("Gameplay");
            }
        }
        else if (fadeIn)
        {
            // The fade-in removes 0.7 alpha per second, so the starting 0.999 is gone after about
            // 1.4 seconds. When the value drops below 0, it simply stops changing.
            if (alphaBlende > 0)
                alphaBlende = alphaBlende - Time.deltaTime * 0.7f;
        }

        // Copies the three shared score columns every frame while the panel is open. This is how
        // the result of the load coroutine, or the error message, becomes visible.
        if (mcHighscore.visible)
        {
            mcHighscoreHS1.text = Gamestats.hs_spalte1;
            mcHighscoreHS2.text = Gamestats.hs_spalte2;
            mcHighscoreHS3.text = Gamestats.hs_spalte3;
        }
    }

    public virtual void  OnGUI ()
    {
        // The overlay is drawn only while alphaBlende is above 0. GUI.color is set to that alpha
        // just before the texture is stretched over the whole screen.
        if (alphaBlende > 0)
        {
            Color guiColor = GUI.color;
            guiColor.a = (float)alphaBlende;
            GUI.color = guiColor;

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), splashBlende);
        }

        if (alphaBlende >= 1)
        {
            Application.LoadLevel("Gameplay");
        }
    }

    public virtual void  onButtonEnter (pumpkin.events.MouseEvent e)
    {
        var btn = e.currentTarget as pumpkin.display.MovieClip;
        // Only fully opaque clips switch to their frame 2 on hover. A clip with its alpha lowered
        // stays on frame 1.
        if (btn.alpha == 1)
            btn.gotoAndStop(2);
    }

    public virtual void  onButtonLeave (pumpkin.events.MouseEvent e)
    {
        var btn = e.currentTarget as pumpkin.display.MovieClip;
        // Leaving always returns the clip to frame 1, whatever its alpha, so no button stays on
        // its frame 2.
        btn.gotoAndStop(1);
    }
}
