/*
 * Drives one play session of the game scene as a per-frame state machine: Update switches on
 * currentState to show or hide the tutorial, in-game, guide and boss-fight screens and to refresh
 * the score, wave, combo and gold text. Other scripts move it between states through the GoTo
 * methods and feed it events through AddScore, AddCombo, EndCombo and AddGold. Gold is mirrored in
 * PlayerPrefs under "Gold", and the HUD reads it back from there. Game over starts a three-second
 * timer before the results panel is filled and may schedule an interstitial ad, while GoToTutorial
 * and ResetGame put the player, enemies, backgrounds and counters back for the next run.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using ChartboostSDK;
using UnityEngine.SocialPlatforms;
using StartApp;

public class GameController : MonoBehaviour {

  private GameStates currentState;
  public TextMesh bestScoreOnTut;
  public float Score;
  public int ScoreSubmit;
  private PlayerBehaviour playerBehaviour;
  private GuideCTL guideCTL;

  public GameObject GameOver;
  public GameObject Tutorial;
  public GameObject InGameCanvas;
  public GameObject MainMenu;
  /// <summary>
  /// Points per wave: a new wave starts each time Score reaches a further multiple of this value
  /// (see AddScore).
  /// </summary>
  private float howManyModInWave = 50; //số mod xuất hiện trong 1 ngày
  public Text ScoreGame;
  public float waveCount = 1;
  public Text Wave;
  /// <summary>
  /// Multiplier for the next wave threshold; it moves in step with waveCount, and both go back to 1
  /// in Start and ResetGame.
  /// </summary>
  float n = 1;

  public Transform Player;
  /// <summary>
  /// Seconds spent in GAMEOVER; GoToGameOver resets it to 0 on each death.
  /// </summary>
  private float currentTimeToPopUpScoreSum;
  public float GlobalSpeed = -12; //tốc đọ xuất hiện mod theo afk
  public float GlobalSlowSpeed = -12; //tốc đọ khi kp boss fight
  private bool canPlay;
  /// <summary>
  /// Seconds built up in TUTORIAL toward the one-second delay before canPlay turns true.
  /// </summary>
  private float countTime;
  private Vector3 startPositionPlayer;
  bool bannerIsShowing;
  public int DeadCount;
  public Text GoldNumber;		//currency in game (text ok)
  public Text GoldNumberShadow;
  public int Gold;			//curreency in game (number)
  public int LifeCost = 5;	//life cost equal
  public GameObject HPObject;

  public GameObject Guide;
  public GameObject FLight;

  private int combo;
  private int maxCombo;
  public Text comboNumber;
  public GameObject comboGroup;
  public GameObject BostFightScreen;

  public GameObject GuideCanvas;

  public GameObject PopUp;			//GameObject for activate "ARE YOU SURE ?"
  private GameObject ExitGameBox;
  bool canShowAd = true;



  void Start() {
    Score = 0;
    bannerIsShowing = true;
    startPositionPlayer = Player.position;
    playerBehaviour = FindObjectOfType (typeof(PlayerBehaviour)) as PlayerBehaviour;
    guideCTL = FindObjectOfType (typeof(GuideCTL)) as GuideCTL;
    ExitGameBox = PopUp.transform.Find ("ExitGameBox").gameObject;

    // On first run the key is created with 0; the Gold field keeps its default of 0, so the field
    // and the stored value agree.
    if (!PlayerPrefs.HasKey ("Gold")) {
      PlayerPrefs.SetInt ("Gold", 0);			//default Gold = 0
    } else {
      Gold = PlayerPrefs.GetInt ("Gold");
    }


				
		waveCount = 1;
		n = 1;
		ShowSmallBanner ();

		// Ads are cached up front so that the later show calls in ShowMoreApps and
		// ShowInterstitialNow have something ready.
		Chartboost.cacheMoreApps (CBLocation.Default);
		if (canShowAd == true) {
			Chartboost.cacheInterstitial (CBLocation.Default);
		}
  }

  void Update () {

    switch (currentState) {

    // Moves on to TUTORIAL after a single frame; the gold text is set once here from the stored
    // value.
    case GameStates.START:
      GoldNumber.text = PlayerPrefs.GetInt("Gold").ToString();
      currentState = GameStates.TUTORIAL;
      ShowSmallBanner();
      break;

    case GameStates.MAINMENU:
      break;

    case GameStates.TUTORIAL:
      // canPlay turns true once more than a second has built up here, which is roughly 60 frames
      // at 60 fps; CanPlay() exposes the flag to other scripts.
      countTime += Time.deltaTime;
      Tutorial.SetActive (true);
      InGameCanvas.SetActive (false);
      BostFightScreen.SetActive (false);
      GuideCanvas.SetActive (false);

      ScoreGame.text = Mathf.RoundToInt (Score).ToString ();
      Wave.text ="Wave " + Mathf.RoundToInt (waveCount).ToString ();
      if (countTime > 1f) {
        countTime = 0f;
        canPlay = true;
      }
      ShowSmallBanner ();
      break;

    case GameStates.SHOP:
      HideSmallBanner();
      break;

    case GameStates.GUIDE:
      GuideCanvas.SetActive (true);
      Tutorial.SetActive (false);
      InGameCanvas.SetActive (true);
      BostFightScreen.SetActive (false);
      comboNumber.text = combo.ToString ();
      ScoreGame.text = Mathf.RoundToInt (Score).ToString ();
      GoldNumber.text = PlayerPrefs.GetInt("Gold").ToString();
      HideSmallBanner();
      break;

    case GameStates.INGAME:
      Tutorial.SetActive (false);
      InGameCanvas.SetActive (true);
      BostFightScreen.SetActive (false);
      GuideCanvas.SetActive (false);
      ScoreGame.text = Mathf.RoundToInt (Score).ToString ();
      Wave.text = Mathf.RoundToInt (waveCount).ToString ();
      GoldNumber.text = PlayerPrefs.GetInt("Gold").ToString();
      Wave.text ="Wave " + Mathf.RoundToInt (waveCount).ToString ();
      comboNumber.text = combo.ToString ();
      HideSmallBanner();
      break;

    case GameStates.BOSSFIGHT:
      BostFightScreen.SetActive (true);
      break;

    case GameStates.GUIDEBOSS:
      BostFightScreen.SetActive (true);
      break;

    case GameStates.GAMEOVER:
      // The results panel is filled only after three seconds in this state, and from then on
      // SetGameOver runs again every frame with the same values until the state changes.
      currentTimeToPopUpScoreSum += Time.deltaTime;
      if (currentTimeToPopUpScoreSum > 3.0f) {
        GameOver.GetComponent<GameOverController> ().SetGameOver (Mathf.RoundToInt (Score), maxCombo);
        canPlay = false;
      }
      ShowSmallBanner();
      break;
    }
    // GetKey stays true while Escape is held, so the exit box is reopened every frame until the
    // key is released.
    if (Application.platform == RuntimePlatform.Android && Input.GetKey (KeyCode.Escape)) {
      ExitBoxShow ();
    }
  }

  public void PlayDuckSoundWhenStart() {
  }

  /// <summary>
  /// Ignored once the player is dead. Each point can start at most one new wave: with 50 per wave,
  /// Score 50 gives wave 2 and raises the next threshold to 100, and Score 100 gives wave 3.
  /// </summary>
  public void AddScore() {
    if(playerBehaviour.isDead)
      return;

    Score ++;

    if(Score >= howManyModInWave*n)
    {
      waveCount ++;
      n ++;
    }
  }
  /// <summary>
  /// Counts consecutive hits while the player is alive; maxCombo keeps the run's peak, which is
  /// later added into the game-over total.
  /// </summary>
  public void AddCombo() {
    if(playerBehaviour.isDead) {
      return;
    }

    combo ++;
    comboGroup.GetComponent<Animator> ().Play (0);

    if (combo > maxCombo) {
      maxCombo = combo;
    }

    comboGroup.SetActive (true);
  }
  public void EndCombo() {
    combo = 0;
    comboGroup.SetActive (false);
  }
  /// <summary>
  /// Adds to the field and writes the new total to PlayerPrefs at once; a negative amount
  /// subtracts.
  /// </summary>
  public void AddGold(int HowMuchGold) {
    Gold = Gold + HowMuchGold;
    PlayerPrefs.SetInt ("Gold", Gold);
  }

  //Trả về State hiện tại của Game
  public GameStates GetCurrentState() {
    return currentState;
  }

  public void GoToIngame() {
    currentState = GameStates.INGAME;
  }

  public void GoToBossFight() {

    currentState = GameStates.BOSSFIGHT;
  }

  public void GoToGuideBossFight() {
    currentState = GameStates.GUIDEBOSS;
  }



  /// <summary>
  /// Starts a new run from the results screen: saves prefs, puts the player back at the position
  /// stored in Start, hides the results and clears score and counters through ResetGame, then
  /// destroys the current interstitial and requests another for a later game over.
  /// </summary>
  public void GoToTutorial() {


    PlayerPrefs.Save ();
    Player.position = startPositionPlayer;
    Player.gameObject.SetActive(true);
    currentState = GameStates.TUTORIAL;
    GameOver.GetComponent<GameOverController>().HideGameOver();
    Score = 0;
    ResetGame();



    if (canShowAd == true) {
					AdmobManager.Admob.interstitial.Destroy();
					AdmobManager.Admob.RequestInterstitial();
				}
			
  }

  public void GoToGuide() {
    PlayerPrefs.SetString ("FirstTimeDownload", "DaHien");
    currentState = GameStates.GUIDE;
    guideCTL.StartGuide();
  }
  public void BackToGuide() {
    currentState = GameStates.GUIDE;
  }

  /// <summary>
  /// Time.timeScale is set to 1 before Invoke because Invoke delays run on scaled time. The
  /// interstitial is then scheduled half a second later, but only on deaths 1, 2, 4, 5 and 7,
  /// counted by DeadCount, which nothing in this class resets.
  /// </summary>
  public void GoToGameOver() {
    currentState = GameStates.GAMEOVER;
    currentTimeToPopUpScoreSum = 0f;


		//tinh so lần chết và bật interstial Google admob.
		DeadCount ++;
		Time.timeScale = 1;
		if (DeadCount == 1) {
			Invoke("ShowInterstitialNow", 0.5f);
		} else if (DeadCount == 2) {
			Invoke("ShowInterstitialNow", 0.5f);
		} else if (DeadCount == 4) {
			Invoke("ShowInterstitialNow", 0.5f);
		} else if (DeadCount == 5) {
			Invoke("ShowInterstitialNow", 0.5f);
		} else if (DeadCount == 7) {
			Invoke("ShowInterstitialNow", 0.5f);
		}

  }

  /// <summary>
  /// Tries the AdMob interstitial first, then a cached Chartboost one; when neither is ready it
  /// recaches Chartboost and calls StartApp's show and load.
  /// </summary>
  void ShowInterstitialNow () {
		if (canShowAd == true) {
			if (AdmobManager.Admob.interstitial.IsLoaded ()) {
				AdmobManager.Admob.interstitial.Show ();
			} else {
				Debug.Log ("Da het admob Interstitial ads - doi wa Chartboost");
				if (Chartboost.hasInterstitial (CBLocation.Default)) {
					Chartboost.showInterstitial (CBLocation.Default);
				} else {
					Chartboost.cacheInterstitial (CBLocation.Default);
					Debug.Log ("Da het ChartBoost Interstitial ads - doi wa StartApp");
					StartAppWrapper.showAd ();
					StartAppWrapper.loadAd ();
				}
			}
		}
  }

  /// <summary>
  /// FindObjectsOfType returns only active objects, so only the enemies still in play are switched
  /// off. One index is drawn from the first background's list and applied to all layers, so they
  /// all show the same background; at least one BackgroundBehaviour must exist, or bgs[0] throws.
  /// </summary>
  public void ResetGame() {
    playerBehaviour.ResetPlayer();

    Mod[] mods = FindObjectsOfType(typeof(Mod)) as Mod[];

    foreach(Mod mod in mods) {
      mod.gameObject.SetActive(false);
    }

    guideCTL.isPracticing = false;

    BackgroundBehaviour[] bgs = FindObjectsOfType(typeof(BackgroundBehaviour)) as BackgroundBehaviour[];
    int tempindex = UnityEngine.Random.Range(0, bgs[0].GetComponent<BackgroundBehaviour>().BackgroundList.Length);

    foreach(BackgroundBehaviour bg in bgs) {
      bg.gameObject.GetComponent<BackgroundBehaviour>().resetPosition();
      bg.gameObject.GetComponent<BackgroundBehaviour> ().RandomBG (tempindex);
    }

    // When called from GoToTutorial, Score is already 0 at this point.
    ScoreGame.text = Score.ToString();
    combo = 0;
    maxCombo = 0;

		waveCount = 1;
		n = 1;

    comboGroup.SetActive (false);

  }

  /// <summary>
  /// The guide runs only while the "FirstTimeDownload" key is missing. GoToGuide creates that key,
  /// so later starts go straight to INGAME; only the key's presence is checked, not its value.
  /// </summary>
  public void StartGame() {
    //nếu người chơi chơi lần đầu tiên sẽ vào Guide.
    if (!PlayerPrefs.HasKey ("FirstTimeDownload")) {
      GoToGuide();
    } else {
      guideCTL.isPracticing = false;
      currentState = GameStates.INGAME;
    }

    Score = 0;
    combo = 0;
    maxCombo = 0;
  }

  public bool CanPlay() {
    return canPlay;
  }

  /// <summary>
  /// These two methods only track bannerIsShowing and make no banner call here; Update calls them
  /// every frame.
  /// </summary>
  void ShowSmallBanner() {
    if (canShowAd == true) {
      
      if (bannerIsShowing == false) {
        bannerIsShowing = true;
      }

    }
  }

  void HideSmallBanner() {
    if (canShowAd == true) {
      if (bannerIsShowing == true) {
        
        
        bannerIsShowing = false;
       
      }
    }
  }

  /// <summary>
  /// Subtracts LifeCost from Gold and persists it, just as AddGold does with a negative amount.
  /// </summary>
  public void PlayerBuyLife () {
    Gold = Gold - LifeCost;
    PlayerPrefs.SetInt ("Gold", Gold);
  }

  public void FlashLight() {
    StartCoroutine (StartFlash (0.1f));
  }
  /// <summary>
  /// Each loop moves t from 0 to 1 in steps of deltaTime/aTime, so each phase lasts about aTime
  /// seconds; with aTime 0.1 at 60 fps, that is about six frames. Lerp starts from the current
  /// alpha each frame, so the alpha eases toward 0.5 and then toward 0 rather than moving linearly.
  /// </summary>
  IEnumerator StartFlash(float aTime) {
    Image img = FLight.GetComponent<Image>();

    //fade in
    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime/aTime) {
      Color newColor = new Color(1,1,1,Mathf.Lerp(img.color.a, 0.5f, t));
      print (img.color.a);
      img.color = newColor;
      yield return null;
    }

    // Yields for one frame between the fade in and the fade out.
    yield return new WaitForSeconds (0f);

    //fade out
    for (float t = 0.0f; t < 1.0f; t += Time.deltaTime/aTime) {
      Color newColor = new Color(1,1,1,Mathf.Lerp(img.color.a, 0f, t));
      print (img.color.a);
      img.color = newColor;
      yield return null;
    }

  }
  /// <summary>
  /// Loads the "shop" scene by name; gold is already stored in PlayerPrefs through AddGold.
  /// </summary>
  public void GoToShop () {
    Application.LoadLevel("shop");
  }

  /// <summary>
  /// Hides every popup child first, so only the exit box is visible.
  /// </summary>
  public void ExitBoxShow() {
    CloseBox ();
    ExitGameBox.SetActive (true);
  }

  public void CloseBox() {
    foreach (Transform child in PopUp.transform) {
      child.gameObject.SetActive (false);
    }
  }

  public void ExitGame() {
    Application.Quit ();
  }

  public void ShowLeaderBoardNow() {
    Services GGPlayService = FindObjectOfType (typeof(Services)) as Services;
    GGPlayService.showLeaderBoardNow();
  }


	public void ShowMoreApps() {
		Debug.Log ("show more apps");
		Chartboost.showMoreApps (CBLocation.Default);
	}
}
