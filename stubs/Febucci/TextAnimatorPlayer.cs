// Stand-in for Febucci TextAnimator's TextAnimatorPlayer (Febucci.UI): ShowText puts the whole text on the TMP_Text of the same GameObject at once, then types it one character per frame (onCharType each), then raises onTypeWriterEnded; SkipTypewriter ends at once.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Febucci.UI
{
    public class TextAnimatorPlayer : MonoBehaviour
    {
        public UnityEvent onCharType = new UnityEvent();

        public Action onTypeWriterEnded;

        // The game's own addition: the wait per ordinary character. Kept; the stand-in types one character per frame regardless.
        internal float waitForNormalChars = 0.03f;

        string m_Text = "";
        int m_Typed;
        bool m_Typing;
        TextAnimator m_TextAnimator;

        public TextAnimator textAnimator
        {
            get
            {
                if (m_TextAnimator == null) m_TextAnimator = GetComponent<TextAnimator>();
                if (m_TextAnimator == null) m_TextAnimator = gameObject.AddComponent<TextAnimator>();
                return m_TextAnimator;
            }
        }

        public void EvtadexSetWaitForNormalChars(float wait) { waitForNormalChars = wait; }

        // Empty text has nothing to type, so the typewriter ends at once.
        public void ShowText(string text)
        {
            m_Text = text ?? "";
            TMP_Text tmp = GetComponent<TMP_Text>();
            if (tmp != null) tmp.text = m_Text;
            m_Typed = 0;
            m_Typing = true;
            if (m_Text.Length == 0) EndTypewriter();
        }

        public void SkipTypewriter()
        {
            if (!m_Typing) return;
            m_Typed = m_Text.Length;
            EndTypewriter();
        }

        void Update()
        {
            if (!m_Typing) return;
            m_Typed++;
            onCharType.Invoke();
            if (m_Typed >= m_Text.Length) EndTypewriter();
        }

        void EndTypewriter()
        {
            m_Typing = false;
            onTypeWriterEnded?.Invoke();
        }
    }

    public class TextAnimator : MonoBehaviour
    {
        internal int appearancesContainerIndex;

        public void ResetAppearancesContainer(int index) { appearancesContainerIndex = index; }
    }
}
