/*
 * Serializable object definition: index, name, price, ObjectType, happy effect, a rotate flag and
 * a heart-purchase flag.
 */
using System;

[Serializable]
public class J_ObjectInfo {
    public int objectIndex;
    public string objectName;
    public int buyPrice;
    public ObjectType objectType;
    public float happyEffect;
    public bool isPossibleRotate;
    public bool isBuyUsingHeart;
}
