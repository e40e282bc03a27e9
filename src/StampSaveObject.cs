/*
 * Serializable record of one placed stamp: its position, size, sprite name and draw order. The
 * full constructor fills every field, and the empty one leaves them all at their defaults.
 */
using UnityEngine;
using System;

[Serializable]
public class StampSaveObject {

    // Property to hold saved data
    public float posX;
    public float posY;
    public float width;
    public float height;
    public string spriteName;
    public int sortingOrder;

    public StampSaveObject(float posX, float posY, float width, float height, string spriteName, int sortingOrder) {
        this.posX = posX;
        this.width = width;
        this.posY = posY;
        this.height = height;
        this.spriteName = spriteName;
        this.sortingOrder = sortingOrder;
    }

    public StampSaveObject() {

    }
}
