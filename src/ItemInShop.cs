/*
 * Controls one purchasable tile in the shop scene. Ownership is a PlayerPrefs string under
 * IDNumber, "true" or "false", created as "false" on first load. The price comes from the buy
 * button's label, and "FREE" routes that button to the store controller's rate box instead of a
 * purchase. Owned items can be selected, which writes IDNumber to "SelectedEnergy" or
 * "SelectedDeTu" depending on the parent object's name, and Update keeps the buy button and the
 * selection mark in line with those keys.
 */
using UnityEngine;
using Soomla.Store.ValmeraAssets;

public class ItemInShop : MonoBehaviour {

  private Soomla.Store.ValmeraAssets.StoreController storeController;

  /// <summary>
  /// Parent object's name, compared with "GroupEnergy" and "GroupDeTu"; with any other name the
  /// item cannot be selected.
  /// </summary>
  private string GroupType;

  private int Gold;
  private int Price = 5000;

  private GameObject BuyBtn;
  private GameObject PriceText;
  private GameObject Selected;

  private UnityEngine.UI.Button ItemWrapper;

  public string IDNumber = "Item ID";

  void Start () {

    storeController = FindObjectOfType (typeof(Soomla.Store.ValmeraAssets.StoreController)) as Soomla.Store.ValmeraAssets.StoreController;

    if (!PlayerPrefs.HasKey (IDNumber)) {
      PlayerPrefs.SetString (IDNumber, "false");
    } else {
      print ("Had HasKey IDNUmber");
    }

    BuyBtn = transform.Find ("BuyBtn").gameObject;
    PriceText = transform.Find ("BuyBtn/Text").gameObject;
    Selected = transform.Find ("Selected").gameObject;

    //Lay GroupType từ GameObject cha
    GroupType = transform.parent.name;


    ItemWrapper = gameObject.GetComponent<UnityEngine.UI.Button> ();
    ItemWrapper.onClick.AddListener (() => {
      SelectItem ();
    });

    if (PriceText.GetComponent<UnityEngine.UI.Text> ().text == "FREE") {
      Price = 0;
      BuyBtn.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (() => {
        FreeItem ();
      });
    } else {
      // Any label other than "FREE" must parse as an integer; otherwise int.Parse throws and the
      // buy listener below is never added.
      Price = int.Parse(PriceText.GetComponent<UnityEngine.UI.Text> ().text);
      BuyBtn.GetComponent<UnityEngine.UI.Button> ().onClick.AddListener (() => {
        BuyItem();
      });
    }
  }


  void Update () {
    // Runs every frame, so the button and the mark follow PlayerPrefs changes made by any script.
    if (PlayerPrefs.GetString (IDNumber) == "true") {
      BuyBtn.SetActive (false);
    } else {
      BuyBtn.SetActive (true);
    }
    SelectImage ();
  }

  /// <summary>
  /// Gold is read from PlayerPrefs here, not from GameController. Ownership is written before
  /// PlayerBuyItem is called with the price, and the prefs are then saved; a balance below the
  /// price only shows a message.
  /// </summary>
  public void BuyItem() {
    if (PlayerPrefs.GetString (IDNumber) == "false") {
      Debug.Log ("Press Buy Item: "+ IDNumber);
      Gold = PlayerPrefs.GetInt ("Gold");
      if (Gold >= Price) {
        PlayerPrefs.SetString (IDNumber, "true");
        print ("Gold:" + Gold + "------Price:" + Price + "-----Gold-Price:" + (Gold - Price));

        storeController.PlayerBuyItem(Price);
        storeController.MessageBoxShow ("You have bought successfully!");
        PlayerPrefs.Save ();
        SelectItem ();
        if (GoogleAnalytics.instance) {
          GoogleAnalytics.instance.LogScreen("Bought Successfully Item: "+ IDNumber);
        }
      } else {
        print ("You dont' have enough Gold");
        storeController.MessageBoxShow ("Opps, you don't have enough Gems");
      }
    } else if (PlayerPrefs.GetString (IDNumber) == "true") {
      print ("You have bought this Item already");
    } else {
      print ("Seems not have PlayerPrefs.GetString(IDNumber)");
    }
  }

  public void FreeItem() {
    storeController.RateBoxShowToGetFreeChar (IDNumber);
  }

  public void FreeItemByLikeFaceBook() {
    storeController.LikeBoxShowToGetFreeChar (IDNumber);
  }

  //SelectItem mỗi lần click để hiển thị dấu chọn lên các item, các item đã mua đều chọn được
  public void SelectItem() {
    if (PlayerPrefs.GetString (IDNumber) == "true" && GroupType == "GroupEnergy") {
      PlayerPrefs.SetString ("SelectedEnergy", IDNumber);
      print(" in Shop :"+ PlayerPrefs.GetString ("SelectedEnergy"));
      print (PlayerPrefs.GetString ("SelectedEnergy"));
    } else if (PlayerPrefs.GetString (IDNumber) == "true" && GroupType == "GroupDeTu") {
      PlayerPrefs.SetString ("SelectedDeTu", IDNumber);
      print ("SelectedDeTu in Shop :" + PlayerPrefs.GetString ("SelectedDeTu"));
    } else {
      if (GroupType == "GroupEnergy") {
        Debug.Log ("Item in GroupEnergy");
      } else if (GroupType == "GroupDeTu") {
        Debug.Log ("Item in GroupDeTu");
      }
      print ("You have NOT bought this Item, Please Buy");
    }
  }

  private void SelectImage () {
    if (PlayerPrefs.GetString ("SelectedEnergy") == IDNumber || PlayerPrefs.GetString ("SelectedDeTu") == IDNumber) {
      Selected.SetActive (true);
    } else {
      Selected.SetActive (false);
    }
  }
}
