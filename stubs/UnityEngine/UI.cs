// Stand-in of the game engine's UI (UnityEngine.UI): not the engine, a plain replacement that runs
// the game's scripts. Buttons are navigated with Up and Down and submitted with Return, as the
// engine's event system does.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> m_Listeners = new List<Action>();
            public void AddListener(Action call) { m_Listeners.Add(call); }
            public void Invoke() { foreach (Action call in m_Listeners.ToArray()) call(); }
        }

        internal static Button s_Selected;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Stand-in: the selected button, as the event system holds it.</summary>
        public static Button selected { get { return s_Selected; } }

        public void Select() { s_Selected = this; }

        internal static void Navigate()
        {
            List<Button> buttons = Engine.Find<Button>().FindAll(b => b.enabled);
            int index = buttons.IndexOf(s_Selected);
            if (index >= 0 && Input.GetKeyDown(KeyCode.DownArrow) && index + 1 < buttons.Count) s_Selected = buttons[index + 1];
            if (index >= 0 && Input.GetKeyDown(KeyCode.UpArrow) && index > 0) s_Selected = buttons[index - 1];
            if (index >= 0 && Input.GetKeyDown(KeyCode.Return)) s_Selected.onClick.Invoke();
        }
    }

    public class Image : Behaviour
    {
        float m_FillAmount = 1f;
        public Sprite sprite;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
