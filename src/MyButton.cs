/*
 * Describes one on-screen button and keeps drawing apart from click detection: DrawButton renders
 * it with Unity's immediate-mode GUI, while CheckClicked decides clicks from MyInput's per-slot
 * state rather than from GUI.Button's result. Each constructor picks both delegates from the
 * repeat flag and from whether a style or texture was given. A click check binds, in
 * fingerIdClicked, the finger whose press began inside the rectangle and reports a click when that
 * finger is released inside it. The repeat variant also reports every frame the finger stays down
 * inside, and both ignore points in ButtonManager.clickedAreas.
 */
using UnityEngine;

[System.Serializable]
public class MyButton
{
    public Rect loc;
    public Texture2D tex;
    /// <summary>
    /// DoCallback invokes this with the button as its only argument.
    /// </summary>
    public Boo.Lang.ICallable callback;
    public string text;
    public GUIStyle buttonStyle;
    public bool buttonOn;
    // checks whether the button was clicked
    public Boo.Lang.ICallable CheckClicked;
    // draws the button
    public Boo.Lang.ICallable DrawButton;
    public UnityScript.Lang.Array userData;
    public AudioClip audioClip;
    public bool bRepeat;
    /// <summary>
    /// When false the button is neither drawn nor clickable, and ClickedNormal and ClickedRepeat
    /// return before touching fingerIdClicked, so a binding stays as it was.
    /// </summary>
    public bool enabled = true;
    /// <summary>
    /// Opaque white leaves the GUI untinted; each draw method applies this colour and then restores
    /// the previous GUI.color.
    /// </summary>
    public Color color = new Color(1, 1, 1, 1);
    /// <summary>
    /// -666 means no finger is bound; otherwise it holds the MyInput.n_fingerIDs value of the
    /// finger whose press began on this button.
    /// </summary>
    public int fingerIdClicked = -666;

    /// <summary>
    /// Wraps a parameterless bool method as a Boo.Lang.ICallable; Call ignores its arguments and
    /// returns the bool boxed.
    /// </summary>
    class ButtonCallable : Boo.Lang.ICallable
    {
        System.Func<bool> method;

        public ButtonCallable(System.Func<bool> m)
        {
            method = m;
        }

        public object Call(object[] args)
        {
            return method();
        }
    }

    /// <summary>
    /// Styled, untextured button; bRepeat also decides whether ButtonManager plays the click sound.
    /// </summary>
    public MyButton(Rect r, string sztext, GUIStyle style, bool repeatButton, Boo.Lang.ICallable func)
    {
        callback = func;
        loc = r;
        tex = null;
        text = sztext;
        buttonStyle = style;

        if (repeatButton)
        {
            DrawButton = new ButtonCallable(UpdateWithoutTextureRepeat);
            CheckClicked = new ButtonCallable(ClickedRepeat);
        }
        else
        {
            DrawButton = new ButtonCallable(UpdateWithoutTexture);
            CheckClicked = new ButtonCallable(ClickedNormal);
        }
        bRepeat = repeatButton;
        userData = null;
    }

    /// <summary>
    /// Without a style the default-background draw methods are used, and buttonStyle stays null.
    /// </summary>
    public MyButton(Rect r, string sztext, bool repeatButton, Boo.Lang.ICallable func)
    {
        callback = func;
        loc = r;
        tex = null;
        text = sztext;

        if (repeatButton)
        {
            DrawButton = new ButtonCallable(UpdateWithoutTextureRepeatDefaultBG);
            CheckClicked = new ButtonCallable(ClickedRepeat);
        }
        else
        {
            DrawButton = new ButtonCallable(UpdateWithoutTextureDefaultBG);
            CheckClicked = new ButtonCallable(ClickedNormal);
        }
        bRepeat = repeatButton;
        userData = null;
    }

    /// <summary>
    /// The texture overloads need a non-null style, because drawing writes into the style's
    /// backgrounds.
    /// </summary>
    public MyButton(Rect r, string sztext, GUIStyle style, bool repeatButton, Texture2D t, Boo.Lang.ICallable func)
    {
        callback = func;
        loc = r;
        tex = t;
        text = sztext;
        buttonStyle = style;
        if (repeatButton)
        {
            DrawButton = new ButtonCallable(UpdateWithTextureRepeat);
            CheckClicked = new ButtonCallable(ClickedRepeat);
        }
        else
        {
            DrawButton = new ButtonCallable(UpdateWithTexture);
            CheckClicked = new ButtonCallable(ClickedNormal);
        }
        bRepeat = repeatButton;
        userData = null;
    }

    /// <summary>
    /// These overloads match the ones above, plus userData.
    /// </summary>
    public MyButton(Rect r, string sztext, GUIStyle style, bool repeatButton, Boo.Lang.ICallable func, UnityScript.Lang.Array data)
    {
        callback = func;
        loc = r;
        tex = null;
        text = sztext;
        buttonStyle = style;

        if (repeatButton)
        {
            DrawButton = new ButtonCallable(UpdateWithoutTextureRepeat);
            CheckClicked = new ButtonCallable(ClickedRepeat);
        }
        else
        {
            DrawButton = new ButtonCallable(UpdateWithoutTexture);
            CheckClicked = new ButtonCallable(ClickedNormal);
        }
        bRepeat = repeatButton;
        userData = data;
    }

    public MyButton(Rect r, string sztext, bool repeatButton, Boo.Lang.ICallable func, UnityScript.Lang.Array data)
    {
        callback = func;
        loc = r;
        tex = null;
        text = sztext;

        if (repeatButton)
        {
            DrawButton = new ButtonCallable(UpdateWithoutTextureRepeatDefaultBG);
            CheckClicked = new ButtonCallable(ClickedRepeat);
        }
        else
        {
            DrawButton = new ButtonCallable(UpdateWithoutTextureDefaultBG);
            CheckClicked = new ButtonCallable(ClickedNormal);
        }
        bRepeat = repeatButton;
        userData = data;
    }

    public MyButton(Rect r, string sztext, GUIStyle style, bool repeatButton, Texture2D t, Boo.Lang.ICallable func, UnityScript.Lang.Array data)
    {
        callback = func;
        loc = r;
        tex = t;
        text = sztext;
        buttonStyle = style;
        if (repeatButton)
        {
            DrawButton = new ButtonCallable(UpdateWithTextureRepeat);
            CheckClicked = new ButtonCallable(ClickedRepeat);
        }
        else
        {
            DrawButton = new ButtonCallable(UpdateWithTexture);
            CheckClicked = new ButtonCallable(ClickedNormal);
        }
        bRepeat = repeatButton;
        userData = data;
    }

    // Button
    public virtual bool UpdateWithTexture()
    {
        // GUI.color is global GUI state, so it is saved and restored around this button.
        Color stored = GUI.color;
        GUI.color = color;
        bool clicked = false;
        if (enabled)
        {
            // The texture replaces the normal, hover and active backgrounds only for this call, so
            // it shows in every state; the originals go back afterwards because the GUIStyle
            // object may be shared with other buttons.
            Texture2D normalB = buttonStyle.normal.background;
            Texture2D hoverB = buttonStyle.hover.background;
            Texture2D activeB = buttonStyle.active.background;
            buttonStyle.normal.background = tex;
            buttonStyle.hover.background = tex;
            buttonStyle.active.background = tex;
            if (GUI.Button(loc, text, buttonStyle))
            {
            }
            buttonStyle.normal.background = normalB;
            buttonStyle.hover.background = hoverB;
            buttonStyle.active.background = activeB;
        }
        GUI.color = stored;
        return clicked;
    }

    // Repeat Button
    public virtual bool UpdateWithTextureRepeat()
    {
        Color stored = GUI.color;
        GUI.color = color;
        if (enabled)
        {
            Texture2D normalB = buttonStyle.normal.background;
            Texture2D hoverB = buttonStyle.hover.background;
            Texture2D activeB = buttonStyle.active.background;
            buttonStyle.normal.background = tex;
            buttonStyle.hover.background = tex;
            buttonStyle.active.background = tex;
            // RepeatButton draws the pressed look while the button is held; the repeated clicks
            // themselves come from ClickedRepeat.
            if (GUI.RepeatButton(loc, text, buttonStyle))
            {
            }
            buttonStyle.normal.background = normalB;
            buttonStyle.hover.background = hoverB;
            buttonStyle.active.background = activeB;
        }
        GUI.color = stored;
        return false;
    }

    // Button
    public virtual bool UpdateWithoutTexture()
    {
        Color stored = GUI.color;
        GUI.color = color;
        bool clicked = false;
        if (enabled)
        {
            if (GUI.Button(loc, text, buttonStyle))
            {
            }
        }
        GUI.color = stored;
        return clicked;
    }

    // Repeat Button
    public virtual bool UpdateWithoutTextureRepeat()
    {
        Color stored = GUI.color;
        GUI.color = color;
        if (enabled)
        {
            if (GUI.RepeatButton(loc, text, buttonStyle))
            {
            }
        }
        GUI.color = stored;
        return false;
    }

    // Button
    public virtual bool UpdateWithoutTextureDefaultBG()
    {
        Color stored = GUI.color;
        GUI.color = color;
        bool clicked = false;
        if (enabled)
        {
            // No style argument means GUI.Button uses the current skin's default button look.
            if (GUI.Button(loc, text))
            {
            }
        }
        GUI.color = stored;
        return clicked;
    }

    // Repeat Button
    public virtual bool UpdateWithoutTextureRepeatDefaultBG()
    {
        Color stored = GUI.color;
        GUI.color = color;

        if (enabled)
        {
            if (GUI.RepeatButton(loc, text))
            {
            }
        }
        GUI.color = stored;
        return false;
    }

    public virtual void Draw()
    {
        // Runs the draw delegate chosen in the constructor.
        DrawButton.Call(new object[0]);
    }

    public virtual void DoCallback()
    {
        // A null callback throws NullReferenceException here.
        callback.Call(new object[] { this });
    }

    /// <summary>
    /// Reports a click only on the frame the bound finger is released inside the button, so
    /// pressing inside, sliding out and releasing outside fires nothing.
    /// </summary>
    public virtual bool ClickedNormal()
    {
        if (enabled == false)
        {
            return false;
        }

        Vector2 point = new Vector2();

        // rect of this button
        Rect nLoc = loc;

        // rect for each already clicked button
        Rect cLoc = new Rect();

        // i is used as the input key counter
        int i = 0;

        // j is used as the already clicked counter
        int j = 0;

        // bool for use later
        bool canDoCallback = false;
        bool keyPressedSomewhere = false;

        for (i = 0; i < MyInput.g_MaxInputs; i++) // iterate through all key presses
        {
            if (fingerIdClicked == -666) // -666 representing that there is no press for this button
            {
                // Press edge: the slot is down this frame and was up last frame.
                if (MyInput.g_KeyDown[i] == true && MyInput.g_KeyDownPrev[i] == false)
                {
                    point = MyInput.GetInputLocation(i);

                    // Bounds are strict, so a point exactly on an edge misses: for a button at x
                    // 10 with width 100, both x 10 and x 110 are outside.
                    if (point.x < nLoc.x + nLoc.width && point.x > nLoc.x && point.y < nLoc.y + nLoc.height && point.y > nLoc.y)
                    {
                        canDoCallback = true;
                        for (j = 0; j < ButtonManager.clickedAreas.Count; j++)
                        {
                            cLoc = (Rect)ButtonManager.clickedAreas[j];
                            // The point counts as covered only when it lies strictly inside a
                            // rectangle already clicked this Update by a button nearer the top.
                            if (point.x >= cLoc.x + cLoc.width || point.x <= cLoc.x || point.y >= cLoc.y + cLoc.height || point.y <= cLoc.y)
                            {
                            }
                            else
                            {
                                canDoCallback = false;
                            }
                        }

                        if (canDoCallback == true)
                        {
                            // The finger id is stored rather than slot i; the release check
                            // matches slots against it.
                            fingerIdClicked = MyInput.n_fingerIDs[i];
                        }
                    }
                }
            }
            else if (MyInput.g_KeyDownPrev[i] == true && MyInput.g_KeyDown[i] == false && fingerIdClicked == MyInput.n_fingerIDs[i])
            {
                // The binding is dropped on the bound finger's release whether or not the release
                // lands inside.
                fingerIdClicked = -666;
                point = MyInput.GetInputLocation(i);

                if (point.x < nLoc.x + nLoc.width && point.x > nLoc.x && point.y < nLoc.y + nLoc.height && point.y > nLoc.y)
                {
                    canDoCallback = true;
                    for (j = 0; j < ButtonManager.clickedAreas.Count; j++)
                    {
                        cLoc = (Rect)ButtonManager.clickedAreas[j];
                        if (point.x >= cLoc.x + cLoc.width || point.x <= cLoc.x || point.y >= cLoc.y + cLoc.height || point.y <= cLoc.y)
                        {
                        }
                        else
                        {
                            canDoCallback = false;
                        }
                    }

                    if (canDoCallback == true)
                    {
                        // Returning here skips the remaining slots for this frame.
                        return true;
                    }
                }
            }
            // This runs after the release check, so a release is seen before the binding is
            // cleared; it also drops a binding whose finger is up without a release edge, as after
            // MyInput's idle reset.
            if (fingerIdClicked == MyInput.n_fingerIDs[i] && MyInput.g_KeyDown[i] == false)
            {
                fingerIdClicked = -666;
            }
            if (MyInput.g_KeyDown[i] == true)
            {
                keyPressedSomewhere = true;
            }
        }

        // With nothing down on any slot, no binding can be live, so it is dropped.
        if (keyPressedSomewhere == false)
        {
            fingerIdClicked = -666;
        }

        return false;
    }

    /// <summary>
    /// Like ClickedNormal, but once a press binds a finger, it returns true on every later frame
    /// that finger stays down inside the button and once more on a release inside. For a press
    /// frame followed by three held frames and a release, it returns false, true, true, true, then
    /// true.
    /// </summary>
    public virtual bool ClickedRepeat()
    {
        if (enabled == false)
        {
            return false;
        }

        Vector2 point = new Vector2();

        // rect of this button
        Rect nLoc = loc;

        // rect for each already clicked button
        Rect cLoc = new Rect();

        // i is used as the input key counter
        int i = 0;

        // j is used as the already clicked counter
        int j = 0;

        // bool for use later
        bool canDoCallback = false;
        bool keyPressedSomewhere = false;

        for (i = 0; i < MyInput.g_MaxInputs; i++) // iterate through all key presses
        {
            if (fingerIdClicked == -666) // -666 representing that there is no press for this button
            {
                if (MyInput.g_KeyDown[i] == true && MyInput.g_KeyDownPrev[i] == false)
                {
                    point = MyInput.GetInputLocation(i);

                    if (point.x > nLoc.x && point.x < nLoc.x + nLoc.width && point.y > nLoc.y && point.y < nLoc.y + nLoc.height)
                    {
                        canDoCallback = true;

                        for (j = 0; j < ButtonManager.clickedAreas.Count; j++)
                        {
                            cLoc = (Rect)ButtonManager.clickedAreas[j];
                            if (point.x >= cLoc.x + cLoc.width || point.x <= cLoc.x || point.y >= cLoc.y + cLoc.height || point.y <= cLoc.y)
                            {
                            }
                            else
                            {
                                canDoCallback = false;
                            }
                        }

                        if (canDoCallback == true)
                        {
                            fingerIdClicked = MyInput.n_fingerIDs[i];
                        }
                    }
                }
            }
            else if (MyInput.g_KeyDown[i] == true)
            {
                // The press frame itself only binds, so firing starts on the next frame. Sliding
                // outside returns false but keeps the binding, so moving back inside resumes
                // firing.
                if (fingerIdClicked == MyInput.n_fingerIDs[i])
                {
                    point = MyInput.GetInputLocation(i);

                    if (point.x > nLoc.x && point.x < nLoc.x + nLoc.width && point.y > nLoc.y && point.y < nLoc.y + nLoc.height)
                    {
                        canDoCallback = true;

                        for (j = 0; j < ButtonManager.clickedAreas.Count; j++)
                        {
                            cLoc = (Rect)ButtonManager.clickedAreas[j];
                            if (point.x >= cLoc.x + cLoc.width || point.x <= cLoc.x || point.y >= cLoc.y + cLoc.height || point.y <= cLoc.y)
                            {
                            }
                            else
                            {
                                canDoCallback = false;
                            }
                        }

                        if (canDoCallback == true)
                        {
                            return true;
                        }
                    }
                }
            }
            else if (MyInput.g_KeyDownPrev[i] == true && MyInput.g_KeyDown[i] == false && fingerIdClicked == MyInput.n_fingerIDs[i])
            {
                // Release of the bound finger: unbind, and fire once more if the release point is
                // inside and uncovered.
                fingerIdClicked = -666;
                point = MyInput.GetInputLocation(i);

                if (point.x > nLoc.x && point.x < nLoc.x + nLoc.width && point.y > nLoc.y && point.y < nLoc.y + nLoc.height)
                {
                    canDoCallback = true;

                    for (j = 0; j < ButtonManager.clickedAreas.Count; j++)
                    {
                        cLoc = (Rect)ButtonManager.clickedAreas[j];
                        if (point.x >= cLoc.x + cLoc.width || point.x <= cLoc.x || point.y >= cLoc.y + cLoc.height || point.y <= cLoc.y)
                        {
                        }
                        else
                        {
                            canDoCallback = false;
                        }
                    }

                    if (canDoCallback == true)
                    {
                        return true;
                    }
                }
            }

            if (fingerIdClicked == MyInput.n_fingerIDs[i] && MyInput.g_KeyDown[i] == false)
            {
                fingerIdClicked = -666;
            }
            if (MyInput.g_KeyDown[i] == true)
            {
                keyPressedSomewhere = true;
            }
        }

        if (keyPressedSomewhere == false)
        {
            fingerIdClicked = -666;
        }

        return false;
    }
}
