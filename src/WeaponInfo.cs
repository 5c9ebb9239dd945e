/*
 * Plain data component holding a weapon id and a pickup flag, with no behavior of its own.
 */
using UnityEngine;

public class WeaponInfo : MonoBehaviour {
  public int weaponId;
  public bool destroyWhenPickup;
}
