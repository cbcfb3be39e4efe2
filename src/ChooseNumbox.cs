/*
 * Lets the player pick a count from 0 to maxNum with a slider, showing it through a ball on a
 * 300-unit track and a label. ConfirmAction passes the count to UIBagController.SellItem.
 */
using UnityEngine;
using System.Collections;

public class ChooseNumbox : MonoBehaviour {

    public UILabel showNum;
    public int chooseNum = 0;
    public int maxNum = 40;

    public UISlider slider;
    public GameObject ball;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        slider.thumb = null;
    }

    void Update()
    {

    }
    
    public void NowNum()
    {
        float remainder = 1f / maxNum;
        // Rounds to the nearest step of 1/maxNum. With maxNum 40, a value of 0.52 gives
        // floor(20.8) = 20, and the leftover 0.02 exceeds half a step (0.0125), so the result is
        // 21.
        chooseNum = Mathf.FloorToInt(slider.value / remainder);
        if (slider.value - remainder * chooseNum > remainder/2)
            chooseNum += 1;
        if (chooseNum > maxNum)
            chooseNum = maxNum;
        BallShow(chooseNum);
    }

    private void BallShow(int num)
    {
        float bias = 300f / maxNum;
        ball.transform.localPosition = Vector3.right * bias * num;
        showNum.text = num.ToString();
    }

    private void ConfirmAction(GameObject o)
    {
        UIBagController.instant.SellItem(chooseNum);
        Destroy(gameObject);
    }

    private void CancleAction(GameObject o)
    {
        Destroy(gameObject);
    }

    public void ChangeValue(int i)
    {
        float bias = 1f / maxNum;
        slider.value = i * bias;
    }
}
