/*
 * Runs the first-time tutorial as four lessons, each followed by a practice round. Update
 * re-applies the lesson panels every frame from currentState, and in a practice state it spawns
 * one enemy seven units to the right of the player, guarded by spawnedMod so this happens once.
 * GameController starts it through StartGuide; other callers then move it on with GoToPractice,
 * FinishThisPractice and GoToNextStep on success, or with GoToTryAgain and BackToLession on death.
 * isPracticing is true only from GoToPractice until the practice ends or fails.
 */
using UnityEngine;

public class GuideCTL : MonoBehaviour {

  /// <summary>
  /// Holds the enum's zero value until StartGuide runs; Update has no case for FINISHGUIDE, so the
  /// panels keep their last settings in that state.
  /// </summary>
  private GuideStates currentState;
  private PlayerBehaviour playerBehaviour;

  public GameObject Mod1;
  public GameObject Mod2;
  public GameObject Mod3;
  public GameObject Boss;

  public GameObject GuideCanvas;

  private GameObject StepMod1;
  private GameObject StepMod2;
  private GameObject StepMod3;
  private GameObject StepBoss;

  private GameObject GoodJob;
  private GameObject BadJob;

  private GameObject FinishGuide;

  public bool isPracticing;
  /// <summary>
  /// Cleared on every frame of a lesson state and set right after the practice enemy spawns, so
  /// returning to a lesson lets the next practice spawn a fresh enemy.
  /// </summary>
  private bool spawnedMod;

  private int currentStep; //total 4 steps

  void Start () {

    // Panels are looked up by child name under GuideCanvas; if a child is missing, Find returns
    // null and .gameObject throws.
    StepMod1 = GuideCanvas.transform.Find ("StepMod1").gameObject;
    StepMod2 = GuideCanvas.transform.Find ("StepMod2").gameObject;
    StepMod3 = GuideCanvas.transform.Find ("StepMod3").gameObject;
    StepBoss = GuideCanvas.transform.Find ("StepBoss").gameObject;
    GoodJob = GuideCanvas.transform.Find ("GoodJob").gameObject;
    BadJob = GuideCanvas.transform.Find ("BadJob").gameObject;
    FinishGuide = GuideCanvas.transform.Find ("FinishGuide").gameObject;

    playerBehaviour = FindObjectOfType (typeof(PlayerBehaviour)) as PlayerBehaviour;

    isPracticing = false;
  }

  void Update () {
    switch (currentState) {
    // Only this case hides GoodJob, BadJob and FinishGuide; later steps rely on GoToNextStep and
    // BackToLession having hidden them.
    case GuideStates.STEP1:
      StepMod1.SetActive (true);
      StepMod2.SetActive (false);
      StepMod3.SetActive (false);
      StepBoss.SetActive (false);
      GoodJob.SetActive (false);
      BadJob.SetActive (false);
      FinishGuide.SetActive (false);

      spawnedMod = false;
      currentStep = 1;
      break;

    // Practice enemies by step are Mod3, then Mod2, then Mod1, then Boss, each placed at the
    // player's x + 7 with the same y and z.
    case GuideStates.STEP1PRACTICE:
      StepMod1.SetActive (false);
      StepMod2.SetActive (false);
      StepMod3.SetActive (false);
      StepBoss.SetActive (false);
      if (spawnedMod == false) {
        Vector3 temp = new Vector3 (playerBehaviour.transform.position.x + 7, playerBehaviour.transform.position.y, playerBehaviour.transform.position.z);
        Instantiate (Mod3, temp, transform.localRotation);
        spawnedMod = true;
      }
      break;

    case GuideStates.STEP2:
      StepMod1.SetActive (false);
      StepMod2.SetActive (true);
      StepMod3.SetActive (false);
      StepBoss.SetActive (false);

      spawnedMod = false;
      currentStep = 2;
      break;

    case GuideStates.STEP2PRACTICE:
      StepMod1.SetActive (false);
      StepMod2.SetActive (false);
      StepMod3.SetActive (false);
      StepBoss.SetActive (false);
      if (spawnedMod == false) {
        Vector3 temp = new Vector3 (playerBehaviour.transform.position.x + 7, playerBehaviour.transform.position.y, playerBehaviour.transform.position.z);
        Instantiate (Mod2, temp, transform.localRotation);
        spawnedMod = true;
      }
      break;

    case GuideStates.STEP3:
      StepMod1.SetActive (false);
      StepMod2.SetActive (false);
      StepMod3.SetActive (true);
      StepBoss.SetActive (false);


      spawnedMod = false;
      currentStep = 3;
      break;

    case GuideStates.STEP3PRACTICE:
      StepMod1.SetActive (false);
      StepMod2.SetActive (false);
      StepMod3.SetActive (false);
      StepBoss.SetActive (false);
      if (spawnedMod == false) {
        Vector3 temp = new Vector3 (playerBehaviour.transform.position.x + 7, playerBehaviour.transform.position.y, playerBehaviour.transform.position.z);
        Instantiate (Mod1, temp, transform.localRotation);
        spawnedMod = true;
      }
      break;

    case GuideStates.STEP4:
      StepMod1.SetActive (false);
      StepMod2.SetActive (false);
      StepMod3.SetActive (false);
      StepBoss.SetActive (true);

      spawnedMod = false;
      currentStep = 4;
      break;

    case GuideStates.STEP4PRACTICE:
      StepMod1.SetActive (false);
      StepMod2.SetActive (false);
      StepMod3.SetActive (false);
      StepBoss.SetActive (false);
      if (spawnedMod == false) {
        Vector3 temp = new Vector3 (playerBehaviour.transform.position.x + 7, playerBehaviour.transform.position.y, playerBehaviour.transform.position.z);
        Instantiate (Boss, temp, transform.localRotation);
        spawnedMod = true;
      }
      break;
    }
  }

  //Start state Guide 
  public void StartGuide() {
    currentState = GuideStates.STEP1;
    isPracticing = false;
  }

  /// <summary>
  /// Moves from a lesson to its practice; in any other state the state stays as it is, but the
  /// player is still reset and isPracticing is still set.
  /// </summary>
  public void GoToPractice () {
    if (currentState == GuideStates.STEP1)
      currentState = GuideStates.STEP1PRACTICE;
    else if (currentState == GuideStates.STEP2)
      currentState = GuideStates.STEP2PRACTICE;
    else if (currentState == GuideStates.STEP3)
      currentState = GuideStates.STEP3PRACTICE;
			else if (currentState == GuideStates.STEP4) 
				currentState = GuideStates.STEP4PRACTICE;
		
		
    playerBehaviour.ResetPlayer();
    isPracticing = true;
  }

  //state lúc người chơi hoàn thành practice đoạn đầu
  public void GoToNextStep() {
    // Advances to the next lesson after a success, or to FINISHGUIDE from the fourth practice,
    // then resets the player.
    GoodJob.SetActive (false);
    if (currentState == GuideStates.STEP1PRACTICE)
      currentState = GuideStates.STEP2;
    else if (currentState == GuideStates.STEP2PRACTICE)
      currentState = GuideStates.STEP3;
    else if (currentState == GuideStates.STEP3PRACTICE)
      currentState = GuideStates.STEP4;
    else if (currentState == GuideStates.STEP4PRACTICE)
      currentState = GuideStates.FINISHGUIDE;

    playerBehaviour.ResetPlayer();
  }

  //khi người chơi solve practice thành công
  //người chơi nhấn nut success thì sẽ goto state nextstep
  public void FinishThisPractice() {
    // The fourth practice shows FinishGuide instead of GoodJob; either way, practice ends by
    // clearing isPracticing.
    if (currentState != GuideStates.STEP4PRACTICE)
      GoodJob.SetActive (true);
    else
      FinishGuide.SetActive (true);

    isPracticing = false;
  }

  //khi người chơi die, thì gọi GoToTryAgain
  public void GoToTryAgain() {
    BadJob.SetActive (true);
    isPracticing = false;
  }

  /// <summary>
  /// Returns from a failed practice to the same lesson, whose Update case clears spawnedMod so that
  /// the next GoToPractice spawns the enemy again.
  /// </summary>
  public void BackToLession() {

    BadJob.SetActive (false);

    if (currentState == GuideStates.STEP1PRACTICE)
      currentState = GuideStates.STEP1;
    else if (currentState == GuideStates.STEP2PRACTICE)
      currentState = GuideStates.STEP2;
    else if (currentState == GuideStates.STEP3PRACTICE)
      currentState = GuideStates.STEP3;
    else if (currentState == GuideStates.STEP4PRACTICE)
      currentState = GuideStates.STEP4;
  }
    
}
