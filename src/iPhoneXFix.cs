/*
 * In Awake, screens of exactly 1125 by 2436 pixels get a camera orthographic size of 6. On those
 * screens, three named UI objects and the tagged MovingUI objects are also shifted down by fixed
 * local offsets. Every other resolution is left unchanged.
 */
using UnityEngine;
using DG.Tweening;

public class iPhoneXFix : MonoBehaviour
{
    void Awake()
    {
        iPhoneXScreenFix();
    }

    private void iPhoneXScreenFix()
    {
        if (Screen.height == 2436 && Screen.width == 1125) // iphone X
        {
            GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize = 6;
            GameObject privacyButton = GameObject.Find("[UI] Main Menu/PrivacyButton");
            GameObject ScoreShadowMain = GameObject.Find("[UI] Main Menu/ScoreShadowMain");
            GameObject CloseIcon = GameObject.Find("[UI] Settings/Close");

            privacyButton.transform.DOLocalMoveY(privacyButton.transform.localPosition.y - 147, 0);
            ScoreShadowMain.transform.DOLocalMoveY(ScoreShadowMain.transform.localPosition.y - 60, 0);
            CloseIcon.transform.DOLocalMoveY(CloseIcon.transform.localPosition.y - 262, 0);

            GameObject[] UI = GameObject.FindGameObjectsWithTag("MovingUI");
            // The count is fixed at 13, so at least 13 objects must carry the MovingUI tag, or the
            // indexing throws.
            for (int i = 0; i < 13; i++)
            {
                UI[i].transform.DOLocalMoveY(UI[i].transform.localPosition.y - 110, 0);

            }
        }
    }
}
