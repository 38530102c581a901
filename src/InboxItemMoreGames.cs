/*
 * Promotes one of two other games in the inbox, chosen by week. Init sets the atlas art and a
 * platform-specific store link. The Play button logs an action id matching the chosen game, then
 * opens that link.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Zenject;

public class InboxItemMoreGames : MonoBehaviour
{
    [SerializeField]
    private Image LeftImage;
    [SerializeField]
    private Image RightImage;

    [SerializeField]
    private Button PlayButton;

    private string _url;
    private bool _isCafeland;

    public void Init(int weekNumber)
    {
        // A remainder of 1 picks the first game and 3 picks the second; remainders of 0 and 2, and
        // negative ones, remove the row. Week 5 gives the first game, week 7 the second, and week
        // 6 is destroyed; in C#, -3 % 4 is -3.
        if (weekNumber % 4 == 1)
        {
            _isCafeland = true;
            SpriteAtlas atlas = Resources.Load<SpriteAtlas>("Atlases/CafelandAtlas");
            LeftImage.sprite = atlas.GetSprite("UI_inbox_image_cafeland_left");
            RightImage.sprite = atlas.GetSprite("UI_inbox_image_cafeland_right");

            _url = Application.platform == RuntimePlatform.Android
                ? "https://store.example/android/apps/cafeland"
                : "https://store.example/ios/apps/cafeland"
                ;
        }
        else if (weekNumber % 4 == 3)
        {
            _isCafeland = false;
            SpriteAtlas atlas = Resources.Load<SpriteAtlas>("Atlases/CookingTaleAtlas");
            LeftImage.sprite = atlas.GetSprite("UI_inbox_image_cookingTale_left");
            RightImage.sprite = atlas.GetSprite("UI_inbox_image_cookingTale_right");

            _url = Application.platform == RuntimePlatform.Android
                ? "https://store.example/android/apps/cookingtale"
                : "https://store.example/ios/apps/cookingtale";
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        PlayButton.onClick.AddListener(() =>
        {
            LogManager.LogAction(_isCafeland ? 200231 : 200232);
            Application.OpenURL(_url);
        });
    }
}
