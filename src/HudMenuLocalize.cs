/*
 * Drives the in-game HUD for one run: Start resets the shared GameConstants flags and per-run
 * counters, then Update refreshes the labels each frame. Each frame it turns the player's forward
 * z travel into distance and score, shows a one-time new-high-score banner, and writes the coin
 * count and a multiplier digit. While the revive menu is up, Update runs a ten-second countdown
 * with a tick sound. When the countdown runs out, showGameOver freezes time and moves GameManager
 * to level complete. revivePlayer is the other way out: it clears the game-over flags, resets the
 * player and swaps the menu back for the HUD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class HudMenuLocalize : MonoBehaviour
{
    #region SCORE CONSTANTS
    public AudioClip timerSound;
    public UILabel score;
    public UILabel time;
    public UILabel distance;
    public UILabel reviveTimer;
    public UILabel MaxSpeedTime;
    public UILabel speed;
    public UILabel LbScore;
    public UILabel LbCoins;
    public UILabel boostCount;
    public UISlider healthBar;
    public UILabel LbKms;
    public UILabel Xno;
    public UILabel scoreAtRevive;
    public UILabel reviveAmount;
    public UILabel reviveAmountTwo;
    private float startingZPosition = -420f;
    private float wrongWayDistance = 0f;
    public GameObject roadBlock;
    public GameObject jump;
    public GameObject slide;
    float startTime;
    float startMaxTime;
    float startWrongWayTime;
    bool isWrongWay;
    bool isRestInProcess;
    #endregion


    /// <summary>
    /// Gates the revive countdown in Update; showOrHideReviveMenu sets it, and it is cleared when
    /// the countdown runs out.
    /// </summary>
    public static bool reviveShow = false;

    GameObject Player;
    /// <summary>
    /// Starts as a value no digit label can equal, so the tick sound plays on the first countdown
    /// frame.
    /// </summary>
    string lastTimer = "a";



    // Use this for initialization
    public static float timerCounter = 10f;
    /// <summary>
    /// Zeroes every run-wide flag and counter before play. highScore is cached here, so Update
    /// compares against the saved best for the current mode without reading it again.
    /// </summary>
    void Start()
    {
        // Log event "Game:Started"
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Game:Started");


        scoreAtRevive.text = string.Empty + UserPrefs.totalCoins;
        GameConstants.IS_GAME_OVER = false;
        Player = GameObject.FindGameObjectWithTag("Player");
        GameConstants.coins = 0;
        GameConstants.IS_COLLIDED = false;
        GameConstants.IS_INNVINCIBLE_MODE = false;
        GameConstants.IS_MULTIPLAYER_MODE = false;
        GameConstants.IS_BOOST_MOOD = false;
        GameConstants.STOP_FOLLOWING_CAMERA = false;
        GameConstants.TOTAL_COINS = 0;
        GameConstants.TOATL_BOOST = 20f;
        isHighScoreReached = false;
        reviveShow = false;
        highScore = UserPrefs.GetScoreByMode();
        startTime = Time.time;
        // The counters are zeroed inside a try whose catch swallows any exception, so Start still
        // goes on to copy the control-mode settings.
        try
        {
            GameConstants.GameVariable.TIME = 0;
            GameConstants.GameVariable.DISTANCE = 0; ;
            GameConstants.GameVariable.SCORE = 0;
            GameConstants.GameVariable.NEAR_MISS_COUNT = 0;
            GameConstants.GameVariable.MAX_SPEED_TIME = 0;
            GameConstants.GameVariable.TOTAL_WRONG_WAY_TIME = 0;
        }
        catch (Exception)
        {
        }
        GameConstants.GameProperties.IS_AUTO_ACCELRATION_MODE = UserPrefs.isAutoAcceleration;
        GameConstants.GameProperties.IS_TILT_MODE = UserPrefs.isAutoTilt;
    }


    /// <summary>
    /// Clears the collision, game-over and camera flags and resets the player. It leaves time
    /// frozen at scale zero, swaps the revive menu back for the HUD, then calls readyToGo on the
    /// object named Ready_To_GO.
    /// </summary>
    public void revivePlayer()
    {
        GameConstants.IS_COLLIDED = false;
        GameConstants.IS_GAME_OVER = false;
        GameConstants.STOP_FOLLOWING_CAMERA = false;
        WheelControllerGeneric playerWGeneric = GameObject.FindWithTag("Player").GetComponent<WheelControllerGeneric>();
        playerWGeneric.reSetPlayer();
        Time.timeScale = 0f;

        showOrHideReviveMenu(false);

        ReadyToGO readyToGoSingleController = GameObject.Find("Ready_To_GO").GetComponent<ReadyToGO>();
        readyToGoSingleController.readyToGo();
    }

    /// <summary>
    /// Shows exactly one of the revive menu and the HUD; the same state also starts or stops the
    /// countdown in Update.
    /// </summary>
    public void showOrHideReviveMenu(bool state)
    {
        reviveShow = state;
        reviveMenu.SetActive(state);
        hudmenu.SetActive(!state);
    }

    /// <summary>
    /// BRAKE and ACCELARATION
    /// </summary>
    #region 
    public GameObject isAutoAccControll;
    public GameObject isManualAccControll;
    public GameObject isAutoTiltControll;
    public GameObject isAccAndTiltAutoControll;
    public GameObject nearMissSprite;
    public GameObject speedBonusSprite;

    public void setAccelerationBtn()
    {

    }

    public GameObject brakeBtn;
    public UISlider btnBoost;
    public GameObject brakeBtn2;
    public GameObject newHighScore;
    public GameObject Multiplier;
    public GameObject invinsible;
    public GameObject boost;
    public GameObject reviveBtn;
    public GameObject reviveBtnWithCoin;
    public GameObject reviveBtnWithCoinSecond;
    Vector3 brakeStartPosition;

    /// <summary>
    /// Tweens the brake button 0.3 units down over 0.7 seconds, measured from its position at call
    /// time, so repeated calls keep moving it further.
    /// </summary>
    private void moveBrakeBtnDown()
    {
        iTween.MoveTo(brakeBtn.gameObject, iTween.Hash(
            "y", brakeBtn.gameObject.transform.position.y - 0.3f,
            "time", 0.7,
            "easetype", iTween.EaseType.easeInOutCubic)
            );
    }
    private void moveBrakeBtnDown2()
    {
        iTween.MoveTo(brakeBtn2.gameObject, iTween.Hash(
           "y", brakeBtn2.gameObject.transform.position.y - 0.3f,
           "time", 0.7,
           "easetype", iTween.EaseType.easeInOutCubic)
           );
    }
    /// <summary>
    /// Same tween as moving down, but 0.4 units upward from the current position.
    /// </summary>
    private void moveBrakeBtnUp()
    {
        iTween.MoveTo(brakeBtn.gameObject, iTween.Hash(
           "y", brakeBtn.gameObject.transform.position.y + 0.4f,
           "time", 0.7,
           "easetype", iTween.EaseType.easeInOutCubic)
           );
    }
    #endregion

    public GameObject reviveMenu;
    public GameObject hudmenu;


    /// <summary>
    /// Saved best score, read once in Start.
    /// </summary>
    private int highScore;
    /// <summary>
    /// Limits the new-high-score banner to a single showing per run.
    /// </summary>
    private bool isHighScoreReached;
    // Update is called once per frame
    void Update()
    {
        #region Read Coin amount from User prefrance 
        scoreAtRevive.text = string.Empty + UserPrefs.totalCoins;
        #endregion
        #region Revive Coin Calculation section 
        // When HudMenuListenerNew.vCheck is false, the plain revive button and the first coin
        // button show; otherwise only the second coin button does.
        if (HudMenuListenerNew.vCheck == false)
        {
            reviveBtn.SetActive(true);
            reviveBtnWithCoinSecond.SetActive(false);
            reviveBtnWithCoin.SetActive(true);
        }
        else
        {
            reviveBtn.SetActive(false);
            reviveBtnWithCoinSecond.SetActive(true);
            reviveBtnWithCoin.SetActive(false);
        }
        #endregion
        #region Revive Player Logic
        // Counts down only while the revive menu is up and HudMenuListenerNew.timerCheck is false.
        // The label truncates the counter, so starting from 10 it reads 9 down to 0, and the tick
        // plays once each time the digit changes.
        if (reviveShow == true &&  HudMenuListenerNew.timerCheck == false)
        {
            timerCounter -= Time.deltaTime;
            reviveTimer.text = string.Empty + (int)timerCounter;
            if (lastTimer != reviveTimer.text)
            {
                GetComponent<AudioSource>().Play();
            }
            lastTimer = reviveTimer.text;
            // Once the counter drops below zero, game over starts and the counter goes back to 10
            // for the next revive.
            if (timerCounter < 0)
            {
                StartCoroutine(showGameOver());
                reviveShow = false;
                timerCounter = 10f;
            }

        }
        #endregion
        #region Game score and revive amount calculation section
        // The player may not exist yet on early frames, so the tag lookup is tried again until it
        // finds one.
        if (Player == null)
        {
            Player = GameObject.FindGameObjectWithTag("Player");
        }
        try
        {
            if (GameConstants.IS_MULTIPLAYER_MODE == true)
            {

                // Multiplier digit: 2 in multiplayer mode, 1 otherwise.
                Xno.text = "2";
            }
            else
            {
                Xno.text = "1";
            }

            LbCoins.text = GameConstants.coins.ToString();
        }
        catch (Exception)
        {
        }

        //update distance 
        float distanceCovered = Player.transform.position.z - GameConstants.GameVariable.STARTING_POSITION_Z;
        // Distance is three times the z travelled since the starting z, and score gains only the
        // change since last frame. Example: being 100 past the start gives distance 300; if last
        // frame's distance was 270, score rises by 30.
        float distanceDelta = distanceCovered * 3 - GameConstants.GameVariable.DISTANCE;
        GameConstants.GameVariable.SCORE += distanceDelta;

        // The banner fires only once the score passes a saved best above 20, so a run with no real
        // record shows nothing.
        if(highScore < GameConstants.GameVariable.SCORE && !isHighScoreReached && highScore > 20)
        {
            isHighScoreReached = true;
            newHighScore.SetActive(true);
            StartCoroutine(resetHighScoreText());
        }
        // Must be stored after the delta above; assigning it first would make each delta zero and
        // stop the score from growing.
        GameConstants.GameVariable.DISTANCE = (distanceCovered * 3);

        try
        {
            {
                // Displays distance divided by ten and rounded: a distance of 1234 shows as 123.
                LbKms.text = string.Empty + Mathf.Round((GameConstants.GameVariable.DISTANCE / 1000f) * 100);
            }
        }
        catch (Exception)
        {
        }
        #endregion
    }


    /// <summary>
    /// Hides the high-score banner one second after it appears.
    /// </summary>
    IEnumerator resetHighScoreText()
    {
        yield return new WaitForSeconds(1f);
        newHighScore.SetActive(false);
    }
    /// <summary>
    /// Ten seconds after it starts, hides the road block and clears the wrong-way state together.
    /// </summary>
    IEnumerator resetRoadBlock()
    {
        yield return new WaitForSeconds(10f);
        roadBlock.SetActive(false);
        isWrongWay = false;
        wrongWayDistance = 0;
        isRestInProcess = false;
    }
    public void blinkNearMiss()
    {
        StartCoroutine(doBlink());
    }

    /// <summary>
    /// Shows the near-miss sprite for half a second; overlapping calls each hide it on their own
    /// timer.
    /// </summary>
    IEnumerator doBlink()
    {

        nearMissSprite.SetActive(true);
        yield return new WaitForSeconds(.5f);
        nearMissSprite.SetActive(false);
    }

    /// <summary>
    /// Writes the same revive cost to both revive-amount labels.
    /// </summary>
    public void setReviveCoins(int reviveValue)
    {
        reviveAmount.text = string.Empty + reviveValue;
        reviveAmountTwo.text = string.Empty + reviveValue;
    }

    /// <summary>
    /// Yields once, then freezes time and puts GameManager into the level-complete state with its
    /// success sound. It also hides the revive menu of the HUD found by its Hud tag.
    /// </summary>
    IEnumerator showGameOver()
    {
        yield return new WaitForSeconds(0f);
        Time.timeScale = 0f;
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELSUCCESSSOUND, GameManager.GameState.LEVELCOMPLETE);
        GameObject.FindGameObjectWithTag("Hud").GetComponent<HudMenuLocalize>().reviveMenu.SetActive(false);
    }
}
