/*
 * Holds a crystal's hit points, starting at 300, subtracts each damage amount passed to Damaged
 * and tints the sprite dark red for a tenth of a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrystalHealth : HealthController {

    public float crystalHP;
    private SpriteRenderer sprite;
    // Start is called before the first frame update
    void Start() {
        sprite = GetComponent<SpriteRenderer>();
        crystalHP = 300;
    }

    void Damaged(float dmg) {
        // Health is never clamped and can go below zero.
        crystalHP -= dmg;
        StartCoroutine(Flash());
    }

    IEnumerator Flash() {
        // Flash Red
        sprite.color = new Color32(135, 0, 0, 255);
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.white;
    }
}
