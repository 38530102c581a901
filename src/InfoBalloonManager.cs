/*
 * Front for the single InfoBalloon. Show records the current frame and forwards to the balloon,
 * which activates this object just before it appears. Hide shrinks the balloon and deactivates
 * this object once the shrink ends. Update runs only while this object is active, and closes the
 * balloon on a mouse press or Escape.
 */
using System.Collections.Generic;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using UnityEngine;

public class InfoBalloonManager : MonoBehaviour
{
    [SerializeField]
    private InfoBalloon InfoBalloon;

    private int _frameOfShowCalled = 0;
    
    private void Awake()
    {
        gameObject.SetActive(false);
        InfoBalloon.gameObject.SetActive(false);
    }

    void Update()
    {
        // A press within 10 frames of Show is ignored, so the click that opened the balloon does
        // not close it. For example, shown on frame 200, a press on frame 210 is ignored and one
        // on frame 211 hides it.
        if (Input.GetMouseButtonDown(0) && Time.frameCount - _frameOfShowCalled > 10)
        {
            Hide();
        }
        else if (Input.GetKey(KeyCode.Escape))
        {
            Hide();
        }
    }
    
    
    public void Show(List<ExchangeData> rewards, Vector3 position, bool horizontal = false,
        bool invertDirection = false, bool invertPivotDirection = false, float? forcedPivotPoint = null)
    {
        // Forwards with no main reward, so only the list is shown.
        Show(null, rewards, position, horizontal, invertDirection, invertPivotDirection, forcedPivotPoint);
    }
    
    public void Show(ExchangeData mainReward, List<ExchangeData> otherRewards, Vector3 position, bool horizontal = false,
        bool invertDirection = false, bool invertPivotDirection = false, float? forcedPivotPoint = null)
    {
        _frameOfShowCalled = Time.frameCount;
        InfoBalloon.Show(mainReward, otherRewards, position, horizontal, invertDirection, invertPivotDirection, forcedPivotPoint, () =>
        {
            gameObject.SetActive(true);
        });
    }

    

    public void Hide()
    {
        InfoBalloon.Hide(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
