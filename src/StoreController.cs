using UnityEngine;
using UnityEngine.UI;

namespace Soomla.Store.ValmeraAssets {

/// <summary>
/// The shop scene's controller: the gold label, and the message, rate and like boxes that
/// ItemInShop opens.
/// </summary>
public class StoreController : MonoBehaviour {

  public Text GoldNumber;
  public GameObject MessageBox;
  public Text MessageText;
  public GameObject RateBox;
  public GameObject LikeBox;

  private string freeItemID;

  void Start () {
    GoldNumber.text = PlayerPrefs.GetInt ("Gold").ToString ();
    CloseBox ();
  }

  public void PlayerBuyItem (int price) {
    PlayerPrefs.SetInt ("Gold", PlayerPrefs.GetInt ("Gold") - price);
    GoldNumber.text = PlayerPrefs.GetInt ("Gold").ToString ();
  }

  public void MessageBoxShow (string text) {
    MessageText.text = text;
    MessageBox.SetActive (true);
  }

  public void RateBoxShowToGetFreeChar (string id) {
    freeItemID = id;
    RateBox.SetActive (true);
  }

  public void LikeBoxShowToGetFreeChar (string id) {
    freeItemID = id;
    LikeBox.SetActive (true);
  }

  /// <summary>
  /// Rate button: opens the game's page and gives the free item.
  /// </summary>
  public void RateGame () {
    Application.OpenURL (PlayerPrefs.GetString ("URL_GAME"));
    GiveFreeItem ();
  }

  /// <summary>
  /// Like button: opens the fan page and gives the free item.
  /// </summary>
  public void LikePage () {
    Application.OpenURL (PlayerPrefs.GetString ("URL_FACEBOOK"));
    GiveFreeItem ();
  }

  void GiveFreeItem () {
    PlayerPrefs.SetString (freeItemID, "true");
    PlayerPrefs.Save ();
    CloseBox ();
  }

  /// <summary>
  /// OK and Later buttons: hides every box.
  /// </summary>
  public void CloseBox () {
    MessageBox.SetActive (false);
    RateBox.SetActive (false);
    LikeBox.SetActive (false);
  }
}
}
