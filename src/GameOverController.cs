/*
 * Fills and hides the results panel. SetGameOver treats score plus max combo as the final total
 * and compares it with the best total kept in PlayerPrefs under "Score". A higher total is saved,
 * plays the best sound and shows the new-best marker and particles. HideGameOver clears the panel
 * and rearms playSoundLose for the next game over.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour {

  public Text Score;
  public Text finalScore;
  public Text bestScore;
  public Text Combo;

  public GameObject content;
  public GameObject newBestScore;

  bool playSoundLose;
  public GameObject particleIfWin;
  public Text Tip;

  void Start () {
    HideGameOver ();
    particleIfWin.SetActive (false);
  }

  void Update () {

  }

  public void SetGameOver(int scoreInGame, int comboInGame) {

    // Once a new best is saved, later calls see an equal total and skip this branch, so the best
    // sound plays only once per result.
    if (comboInGame + scoreInGame > PlayerPrefs.GetInt ("Score")) {
      PlayerPrefs.SetInt ("Score", comboInGame + scoreInGame);

      newBestScore.SetActive (true);
      SoundController.PlaySound (soundsGame.best);
      particleIfWin.SetActive (true);
      TipText();

		} else if (comboInGame + scoreInGame < PlayerPrefs.GetInt ("Score") && playSoundLose == true) {
      playSoundLose = false;

      particleIfWin.SetActive (false);
      TipText();
    }


    Score.text = scoreInGame.ToString ();
    Combo.text = comboInGame.ToString ();
    bestScore.text = PlayerPrefs.GetInt ("Score").ToString ();
    finalScore.text = (comboInGame + scoreInGame).ToString ();

    content.SetActive (true);
  }

  void TipText() {
    switch (UnityEngine.Random.Range (0,3)) {
    case 0:
      Tip.text = "Hold down Right button to build up power for a larger blast";
      break;
    case 1:
      Tip.text = "Collect 7 Gems to use Berserk Skill";
      break;
    case 2:
      Tip.text = "You could buy character in Shop";
      break;
    }
  }

  public void HideGameOver () {
    content.SetActive (false);

    newBestScore.SetActive (false);


    particleIfWin.SetActive (false);

    playSoundLose = true;


  }
}
