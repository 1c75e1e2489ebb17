/*
 * Inspector data for one item: two skill objects, an ID and an HP bonus.
 */
using UnityEngine;

public class ItemInGame : MonoBehaviour {

  public GameObject Skill;
  public GameObject SkillBig;

  public string IDNumber = "Item ID";

  public float howHPPlus;


  void Start () {
  }


  void Update () {

  }
}
