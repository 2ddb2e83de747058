using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the goal banner: the stripe grows, frame and stripe flash, the text scrambles in, and the
/// timer text blinks.
/// </summary>
public class GoalTween : UIBase
{
    [SerializeField] private Image _frame;
    [SerializeField] private Image _stripe;
    [SerializeField] private Text  _text;
    [SerializeField] private Text  _timerText;

    public void SetText(string s)
    {
        _timerText.text = s;
    }

    public override void Open()
    {
        base.Open();

        // Each Append waits for the step before it to finish, and each Join runs alongside the
        // last appended step.
        Sequence seq = DOTween.Sequence();

        // The text set in the inspector is saved and then cleared, so DOText can type it back in
        // from nothing.
        string talkText = _text.text;
        _text.text      = string.Empty;

        // The stripe grows back to the size it had when opened, so its authored size is the
        // target.
        Vector2 defaultStripeSize = _stripe.rectTransform.sizeDelta;

        /* 枠はすぐに非表示にする */
        seq.Append(_frame.DOFade(0f, 0f));

        /* ストライプの伸びる*/
        seq.Join(_stripe.DOFade(1f, 0f));
        // The stripe only widens from zero over 0.3 seconds, and its height stays as it was.
        seq.Append(_stripe.rectTransform.DOSizeDelta(defaultStripeSize, 0.30f).From(new Vector2(0f, defaultStripeSize.y)).SetEase(Ease.Linear));

        /* 枠とストライプの点滅 */
        seq.Append(_frame.DOFade(1f, 0.03f).From(0.5f).SetLoops(7));
        // Seven loops of 0.03 seconds make about 0.21 seconds of flashing from half to full alpha.
        seq.Join(_stripe.DOFade(1f, 0.03f).From(0.5f).SetLoops(7));

        /* ゴールのテキスト */
        seq.Append(_text.DOFade(1f, 0.2f).From(0f));
        // The scramble draws from only these block characters while the saved text is revealed
        // over 0.2 seconds.
        seq.Append(_text.DOText(talkText, 0.2f, true, ScrambleMode.Custom, "▀▃▊█▒"));

        /* タイマーテキスト */
        seq.Join(_timerText.DOFade(1f, 0.1f).From(0f).SetLoops(5, LoopType.Yoyo));
    }

    public override void Close()
    {
        Hide();
        base.Close();
    }
}
