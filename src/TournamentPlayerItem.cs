using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One runner on the tournament track: placed between the start and the finish line by its score
/// relative to the lowest and highest scores, with its rank and score. A place nobody holds yet
/// shows no runner. Each runner's colour is one of ten shades. The player's own runner is marked and carries the reward gift box, whose balloon a tap shows.
/// </summary>
public class TournamentPlayerItem : MonoBehaviour
{
    private const int ColorCount = 10;

    public RectTransform giftboxRT;

    [SerializeField] private RectTransform Runner;
    [SerializeField] private Image RunnerImage;
    [SerializeField] private GameObject SelfMarker;
    [SerializeField] private TextMeshProUGUI RankText;
    [SerializeField] private TextMeshProUGUI ScoreText;
    [SerializeField] private float TrackLength = 600f;
    [SerializeField] private float FinishDistance = 150f;
    [SerializeField] private float FinishDuration = 1.5f;
    [SerializeField] private Color FirstColor = Color.red;
    [SerializeField] private Color LastColor = Color.blue;

    private bool _hasMember;

    public void Init(int colorIndex, int firstScore, int lastScore, TournamentMember member, int rank, bool isSelf, bool isCurrent)
    {
        _hasMember = member != null;
        RankText.text = rank.ToString();
        Runner.gameObject.SetActive(_hasMember);
        SelfMarker.SetActive(isSelf);
        giftboxRT.gameObject.SetActive(isSelf && !isCurrent);
        if (isSelf)
            giftboxRT.GetComponent<TournamentInfoBalloonShower>().Init(rank);
        if (!_hasMember)
            return;

        ScoreText.text = member.score.ToString();
        RunnerImage.color = Color.Lerp(FirstColor, LastColor, colorIndex / (ColorCount - 1f));
        var progress = firstScore > lastScore ? (float)(member.score - lastScore) / (firstScore - lastScore) : 1f;
        Runner.anchoredPosition = new Vector2(progress * TrackLength, Runner.anchoredPosition.y);
    }

    /// <summary>Runs the runner on past the finish line once the results are in.</summary>
    public void MoveAfterFinish()
    {
        if (_hasMember)
            Runner.DOAnchorPos(new Vector2(TrackLength + FinishDistance, Runner.anchoredPosition.y), FinishDuration);
    }
}
