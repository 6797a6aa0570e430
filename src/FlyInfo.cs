/*
 * One plane of the shop, set on AllInfoGamer's scene object: its prefab, its shop sprite, its
 * speed and turn factors and its price in coins.
 */
using UnityEngine;

[System.Serializable]
public class FlyInfo {
    public GameObject objectFly;
    public Sprite spriteFly;
    public float speedFly = 1;
    public float turnSpeed = 1;
    public int goldFly;
}
