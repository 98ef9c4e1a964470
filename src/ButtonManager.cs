/*
 * Keeps a list of MyButton objects, draws them in list order and checks clicks in reverse order,
 * so the last-drawn button, which lies on top, is tested first. During Update the static
 * clickedAreas collects each clicked button's rectangle. MyButton's click checks skip points
 * inside those rectangles, so one press fires only the topmost of overlapping buttons.
 */
using UnityEngine;
using System.Collections;
using UnityScript;

[System.Serializable]
public class ButtonManager
{

    public MyButton[] Buttons;
    public static UnityScript.Lang.Array clickedAreas = new UnityScript.Lang.Array();
    AudioSource source;
    bool bPlaySound;
    AudioClip audioClip;
    /// <summary>
    /// Buttons queued by Remove(MyButton) until the next Draw.
    /// </summary>
    UnityScript.Lang.Array buttonsToRemove = new UnityScript.Lang.Array();

    public ButtonManager(bool playSound, AudioSource g, AudioClip a)
    {
        // An empty array lets Draw and Update run before any Add.
        Buttons = new MyButton[0];
        source = g;
        audioClip = a;
        bPlaySound = playSound;
    }

    public virtual void Draw()
    {
        int i = 0;
        for (i = 0; i < buttonsToRemove.Count; i++)
        {
            // Removals requested through Remove(MyButton) are applied here, before drawing, so a
            // callback run inside Update never shifts the array that loop is indexing.
            Remove(buttonsToRemove[i] as MyButton, true);
        }
        buttonsToRemove.Clear();
        for (i = 0; i < Buttons.Length; i++)
        {
            // The GUI calls inside DrawButton only work when this runs from OnGUI; their result is
            // discarded.
            Buttons[i].DrawButton.Call(new object[0]);
        }
    }

    public virtual void Update()
    {
        clickedAreas.Clear();
        int i = 0;

        for (i = Buttons.Length - 1; i >= 0; i--)
        {
            MyButton m = Buttons[i];
            if ((bool)m.CheckClicked.Call(new object[0]))
            {
                clickedAreas.Add(m.loc);
                m.DoCallback();
                // Repeat buttons fire on every frame they are held, so only normal buttons play
                // the click sound.
                if (bPlaySound && Buttons[i].bRepeat == false)
                {
                    source.pitch = 1;
                    source.PlayOneShot(audioClip);
                }
            }

        }
    }

    public virtual void Add(MyButton but)
    {

        // Each Add or Remove builds a new array, so a reference held to the old Buttons array
        // stops tracking changes.
        UnityScript.Lang.Array list = new UnityScript.Lang.Array((IEnumerable)Buttons);
        list.Add(but);
        Buttons = (MyButton[])list.ToBuiltin(typeof(MyButton));
        // Gives the button the manager's clip; the overload below replaces it.
        but.audioClip = audioClip;
    }

    public virtual void Add(MyButton but, AudioClip clip)
    {
        Add(but);
        but.audioClip = clip;
    }

    public virtual void Remove(MyButton but, bool priv)
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            // Only the first matching reference is removed; a button not in the list is ignored.
            if (Buttons[i] == but)
            {
                UnityScript.Lang.Array temp = new UnityScript.Lang.Array((IEnumerable)Buttons);
                temp.RemoveAt(i);
                Buttons = (MyButton[])temp.ToBuiltin(typeof(MyButton));
                return;
            }
        }
    }

    public virtual void Remove(MyButton but)
    {
        buttonsToRemove.Add(but);
    }

    public virtual void Remove(int i)
    {
        UnityScript.Lang.Array temp = new UnityScript.Lang.Array((IEnumerable)Buttons);
        temp.RemoveAt(i);
        Buttons = (MyButton[])temp.ToBuiltin(typeof(MyButton));
    }

}
