/*
 * Counts a coin label up from the balance before a gain to the current balance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NumberAdditionCounterAnimation : MonoBehaviour {
    public Text text;
    float time;
    int tempValue;

    public void PlayAnimation (int number, bool animate = true) {
        tempValue = GameManager.Instance.PlayerData.coins - number;
        text.text = tempValue.ToString();
        StartCoroutine(NumberAnimation(number));
    }

    IEnumerator NumberAnimation (int coins) {
        time = 2;
        int steps = 40;
        // Integer division over 40 steps drops the remainder: 130 coins gives 3 per step, and the
        // final assignment after the loop covers the rest.
        int incr = coins / steps;
        while (time > 0) {
            tempValue += incr;
            text.text = tempValue.ToString();
            time -= 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
        text.text = GameManager.Instance.PlayerData.coins.ToString();
    }
}
